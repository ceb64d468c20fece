/// <summary>
/// Analytics input: attribution JSON, and purchase-attempt reports by name, type and ID.
/// </summary>
public interface IStatsCommand {
	void AppsFlyerData(string json);
	void PurchaseAttempt(string name, string type, string purchaseID);
}
