/*
 * Serializable record of one purchase: its purchase and transaction IDs, transactor and receipt.
 */
using System;

[Serializable]
public class PurchaseModel
{
	public string purchaseID;
	public string transactionID;
	public string transactorID;
	public string transactionReceipt;
}
