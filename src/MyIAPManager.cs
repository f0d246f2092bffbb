using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The coin store. ButtonController.InAppProduct picks the product and the coins it grants.
/// </summary>
public class MyIAPManager : MonoBehaviour, IStoreListener {

	[System.Serializable]
	public class PurchaseIDController {
		public string purchaseID;
		public ProductType productType;
	}

	// Placeholder ids; replace them with the store's. Products 0 and 4 are bought once.
	public static PurchaseIDController[] purchaseIDController = {
		new PurchaseIDController { purchaseID = "YOUR_PRODUCT_ID_0", productType = ProductType.NonConsumable },
		new PurchaseIDController { purchaseID = "YOUR_PRODUCT_ID_1", productType = ProductType.Consumable },
		new PurchaseIDController { purchaseID = "YOUR_PRODUCT_ID_2", productType = ProductType.Consumable },
		new PurchaseIDController { purchaseID = "YOUR_PRODUCT_ID_3", productType = ProductType.Consumable },
		new PurchaseIDController { purchaseID = "YOUR_PRODUCT_ID_4", productType = ProductType.NonConsumable }
	};
	IStoreController storeController;
	int coinsToAdd;

	void Start () {
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (PurchaseIDController product in purchaseIDController) {
			builder.AddProduct(product.purchaseID, product.productType);
		}
		UnityPurchasing.Initialize(this, builder);
	}

	public void BuyProductID(string productId, int coins) {
		if (storeController != null) {
			coinsToAdd = coins;
			storeController.InitiatePurchase(productId);
		}
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
		storeController = controller;
	}

	public void OnInitializeFailed(InitializationFailureReason error) {
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
		ButtonController.UpdateCoins(coinsToAdd);
		// Product 4 unlocks every paid tool.
		if (args.purchasedProduct.definition.id == purchaseIDController[4].purchaseID) {
			for (int i = 0; i < FindObjectOfType<ButtonController>().tools.Length; i++) {
				PlayerPrefs.SetInt("Item" + i, 1);
			}
			PlayerPrefs.Save();
		}
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason) {
	}
}
