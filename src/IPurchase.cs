/// <summary>
/// Store contracts: buy, consume or restore by purchase ID; read product details and the
/// transaction's IDs and receipt; and receive an event for each success or failure. After
/// onPurchaseComplete or onRestoreComplete, CharacterController reads GetPurchaseID to find the
/// character bought.
/// </summary>
public interface IPurchaseCommand {
	void Purchase(string purchaseID);
	void Consume(string purchaseID);
	void Restore();
}

public interface IPurchaseData {
	float GetPrice(string purchaseID);
	string GetTitle(string purchaseID);
	string GetDescription(string purchaseID);
	string GetLocalPrice(string purchaseID);
	string GetCurrencyCode(string purchaseID);
	string GetPurchaseID();
	string GetTransactionID();
	string GetTransactorID();
	string GetTransactionReceipt();
	bool CheckStore();
	bool CheckInventory();
}

public interface IPurchaseListener {
	event Event onPurchaseComplete;
	event Event onPurchaseFailed;
	event Event onConsumeComplete;
	event Event onConsumeFailed;
	event Event onRestoreComplete;
	event Event onRestoreFailed;
}
