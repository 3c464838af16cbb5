/// <summary>
/// The user's answer to the rate-us dialog, kept in UserData. The dialog is offered again only
/// while the answer is noRate (never answered) or rateLater; rated and neverRate are final.
/// </summary>
public enum RateStatus
{
	noRate,
	rateLater,
	rated,
	neverRate
}
