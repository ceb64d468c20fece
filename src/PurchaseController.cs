/*
 * Wraps the Android billing plugin's singleton manager for in-app purchases. It reads product
 * details from the loaded inventory, starts purchases and consumes, restores owned products, and
 * keeps the last purchase in a model persisted under the key PurchaseModel. PostConstruct loads or
 * creates that model, subscribes to billing setup and asks the store to load. It then attaches the
 * product, purchase and consume handlers. A successful setup requests product details, and
 * purchase and consume results are forwarded as complete or failed events. OnProductPurchased and
 * Restore write the shared model, and the ID getters read it.
 */
using SA.Android.BillingV3;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PurchaseController : IPurchaseData, IPurchaseCommand, IPurchaseListener
{
    private PurchaseModel purchaseModel;

    /// <summary>
    /// Each event field starts as an empty delegate so it can be raised without a null check when
    /// nobody has subscribed.
    /// </summary>
    private Event purchaseComplete = delegate { };

    private Event purchaseFailed = delegate { };

    private Event consumeComplete = delegate { };

    private Event consumeFailed = delegate { };

    private Event restoreComplete = delegate { };

    private Event restoreFailed = delegate { };

    public event Event onPurchaseComplete
    {
        add
        {
            this.purchaseComplete = (Event)Delegate.Combine(this.purchaseComplete, value);
        }
        remove
        {
            this.purchaseComplete = (Event)Delegate.Remove(this.purchaseComplete, value);
        }
    }

    public event Event onPurchaseFailed
    {
        add
        {
            this.purchaseFailed = (Event)Delegate.Combine(this.purchaseFailed, value);
        }
        remove
        {
            this.purchaseFailed = (Event)Delegate.Remove(this.purchaseFailed, value);
        }
    }

    public event Event onConsumeComplete
    {
        add
        {
            this.consumeComplete = (Event)Delegate.Combine(this.consumeComplete, value);
        }
        remove
        {
            this.consumeComplete = (Event)Delegate.Remove(this.consumeComplete, value);
        }
    }

    public event Event onConsumeFailed
    {
        add
        {
            this.consumeFailed = (Event)Delegate.Combine(this.consumeFailed, value);
        }
        remove
        {
            this.consumeFailed = (Event)Delegate.Remove(this.consumeFailed, value);
        }
    }

    public event Event onRestoreComplete
    {
        add
        {
            this.restoreComplete = (Event)Delegate.Combine(this.restoreComplete, value);
        }
        remove
        {
            this.restoreComplete = (Event)Delegate.Remove(this.restoreComplete, value);
        }
    }

    public event Event onRestoreFailed
    {
        add
        {
            this.restoreFailed = (Event)Delegate.Combine(this.restoreFailed, value);
        }
        remove
        {
            this.restoreFailed = (Event)Delegate.Remove(this.restoreFailed, value);
        }
    }

    [Inject]
    public IAdvertismentData AdvertismentData { get; set; }

    [Inject]
    public ICharacterData CharacterData { get; set; }

    [Inject]
    public ISaveCommand SaveCommand { get; set; }

    /// <summary>
    /// This and the next four getters each read one field of the product details for the given ID.
    /// They depend on the inventory already holding details for that ID.
    /// </summary>
    public float GetPrice(string purchaseID)
    {
        GoogleProductTemplate productDetails = AndroidInAppPurchaseManager.Instance.Inventory.GetProductDetails(purchaseID);
        return productDetails.Price;
    }

    public string GetTitle(string purchaseID)
    {
        GoogleProductTemplate productDetails = AndroidInAppPurchaseManager.Instance.Inventory.GetProductDetails(purchaseID);
        return productDetails.Title;
    }

    public string GetDescription(string purchaseID)
    {
        GoogleProductTemplate productDetails = AndroidInAppPurchaseManager.Instance.Inventory.GetProductDetails(purchaseID);
        return productDetails.Description;
    }

    public string GetLocalPrice(string purchaseID)
    {
        GoogleProductTemplate productDetails = AndroidInAppPurchaseManager.Instance.Inventory.GetProductDetails(purchaseID);
        return productDetails.LocalizedPrice;
    }

    public string GetCurrencyCode(string purchaseID)
    {
        GoogleProductTemplate productDetails = AndroidInAppPurchaseManager.Instance.Inventory.GetProductDetails(purchaseID);
        return productDetails.PriceCurrencyCode;
    }

    public string GetPurchaseID()
    {
        return this.purchaseModel.purchaseID;
    }

    /// <summary>
    /// Returns the literal text NULL when the stored ID is null or empty, so callers get non-empty
    /// text. The transactor and receipt getters below follow the same rule.
    /// </summary>
    public string GetTransactionID()
    {
        string text = this.purchaseModel.transactionID;
        bool flag = string.IsNullOrEmpty(text);
        if (flag)
        {
            text = "NULL";
        }
        return text;
    }

    public string GetTransactorID()
    {
        string text = this.purchaseModel.transactorID;
        bool flag = string.IsNullOrEmpty(text);
        if (flag)
        {
            text = "NULL";
        }
        return text;
    }

    public string GetTransactionReceipt()
    {
        string text = this.purchaseModel.transactionReceipt;
        bool flag = string.IsNullOrEmpty(text);
        if (flag)
        {
            text = "NULL";
        }
        return text;
    }

    /// <summary>
    /// Reports whether the manager component is enabled. Purchase and Consume do nothing and raise
    /// no event when it is not.
    /// </summary>
    public bool CheckStore()
    {
        return AndroidInAppPurchaseManager.Instance.enabled;
    }

    public bool CheckInventory()
    {
        return AndroidInAppPurchaseManager.Instance.IsInventoryLoaded;
    }

    public void Purchase(string purchaseID)
    {
        bool flag = this.CheckStore();
        if (flag)
        {
            AndroidInAppPurchaseManager.Instance.Purchase(purchaseID);
        }
    }

    public void Consume(string purchaseID)
    {
        bool flag = this.CheckStore();
        if (flag)
        {
            AndroidInAppPurchaseManager.Instance.Consume(purchaseID);
        }
    }

    /// <summary>
    /// Raises restoreComplete once for each purchased product, each time after storing that
    /// product's SKU as the purchase ID. For example, two owned products give two complete events,
    /// and the model ends holding the second SKU. restoreFailed fires when the inventory is not
    /// loaded or no product is found purchased.
    /// </summary>
    public void Restore()
    {
        bool flag = false;
        bool flag2 = this.CheckInventory();
        if (flag2)
        {
            List<GoogleProductTemplate> products = AndroidInAppPurchaseManager.Instance.Inventory.Products;
            foreach (GoogleProductTemplate current in products)
            {
                string sKU = current.SKU;
                bool flag3 = AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased(sKU);
                if (flag3)
                {
                    flag = true;
                    this.purchaseModel.purchaseID = sKU;
                    this.restoreComplete();
                }
            }
        }
        if (!flag)
        {
            this.restoreFailed();
        }
    }

    [PostConstruct]
    public void PostConstruct()
    {
        this.Load();
        // Listen runs after Load has started the store, adding the retrieval, purchase and consume
        // handlers.
        this.Listen();
    }

    private void Load()
    {
        // The key must match the one used in Save. When the key is missing, a fresh model is
        // created and saved at once.
        bool flag = this.SaveCommand.Load<PurchaseModel>("PurchaseModel", out this.purchaseModel);
        if (!flag)
        {
            this.purchaseModel = new PurchaseModel();
            this.Save();
        }
        // The setup handler is attached before LoadStore is called, so it is in place when setup
        // reports back.
        AndroidInAppPurchaseManager.ActionBillingSetupFinished += new Action<BillingResult>(this.OnStoreLoaded);
        AndroidInAppPurchaseManager.Instance.LoadStore();
    }

    private void Save()
    {
        this.SaveCommand.Save<PurchaseModel>("PurchaseModel", this.purchaseModel);
    }

    private void Listen()
    {
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += new Action<BillingResult>(this.OnRetrieveProduct);
        AndroidInAppPurchaseManager.ActionProductPurchased += new Action<BillingResult>(this.OnProductPurchased);
        AndroidInAppPurchaseManager.ActionProductConsumed += new Action<BillingResult>(this.OnProductConsumed);
    }

    /// <summary>
    /// A failed setup stops here: product details are not requested and no event is raised.
    /// </summary>
    private void OnStoreLoaded(BillingResult result)
    {
        bool isSuccess = result.isSuccess;
        if (isSuccess)
        {
            AndroidInAppPurchaseManager.Instance.RetrieveProducDetails();
        }
    }

    /// <summary>
    /// Unsubscribes itself, so only the first retrieval result reaches it. The result itself is not
    /// examined.
    /// </summary>
    private void OnRetrieveProduct(BillingResult result)
    {
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= new Action<BillingResult>(this.OnRetrieveProduct);
    }

    /// <summary>
    /// On success, the receipt JSON, order ID, local social user ID and SKU are written to the
    /// model before listeners are told. Listeners can then read them through the getters.
    /// </summary>
    private void OnProductPurchased(BillingResult result)
    {
        bool isSuccess = result.isSuccess;
        if (isSuccess)
        {
            this.purchaseModel.transactionReceipt = result.purchase.originalJson;
            this.purchaseModel.transactionID = result.purchase.orderId;
            this.purchaseModel.transactorID = Social.localUser.id;
            this.purchaseModel.purchaseID = result.purchase.SKU;
            this.purchaseComplete();
        }
        else
        {
            this.purchaseFailed();
        }
    }

    /// <summary>
    /// Only the outcome of a consume is forwarded; nothing is written to the model.
    /// </summary>
    private void OnProductConsumed(BillingResult result)
    {
        bool isSuccess = result.isSuccess;
        if (isSuccess)
        {
            this.consumeComplete();
        }
        else
        {
            this.consumeFailed();
        }
    }
}
