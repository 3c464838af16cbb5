/*
 * Serializable subscription kinds: freeUser at 0 is the default, and authenticating comes last at
 * 2.
 */
using System;


	/// <summary>Subscription types.</summary>
[Serializable]

public enum SubscriptionType {
	freeUser,
	premiumUser,
	authenticating
}
