using System;


	/// <summary>Use to distinguish the types of the recurring subscriptions.</summary>
[Serializable]

public enum SubscriptionMethod {
	/// <summary>
	/// SubscriptionMethod has none as its default, meaning no recurring subscription.
	/// </summary>
	none,
	yearly,
	monthly
}
