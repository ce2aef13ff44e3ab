// 強化・進化のキャンペーンID
public class CampaignTable
{
	/// <summary>
	/// Both costs alias CAMPAIGN values, so they change together with them.
	/// </summary>
	public const int POWERUP_EVOL_COST_HALF = CAMPAIGN.EVOL_MONEY_HALF;
	public const int POWERUP_EVOL_COST_NONE = CAMPAIGN.EVOL_MONEY_FREE;
}
