/*
 * Sells three consumable credit packs through Unity IAP. Start registers the pack ids and
 * initializes purchasing when no controller exists yet, and success stores the controller and
 * extensions in static fields. The buy methods start a purchase only when those are set and the
 * product is available; ProcessPurchase then adds the matching credit amount through SaveHelper
 * and plays the buy sound.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class Purchaser : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Store product ids; ProcessPurchase matches them by exact ordinal comparison to decide how
	/// many credits to grant.
	/// </summary>
	public static string creditsConsumable100 = "100credits_sb";
	public static string creditsConsumable523 = "523credits_sb";
	public static string creditsConsumable1200 = "1200credits_sb";

    [SerializeField] private AudioClip clickBuySound;
    [SerializeField] private AudioClip buySound;
    
	/// <summary>
	/// Static, so a controller obtained by an earlier instance is reused and Start on a new
	/// instance skips initialization.
	/// </summary>
	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;

	void Start()
	{
		if (m_StoreController == null)
		{
			InitializePurchasing();
		}
	}

	public void InitializePurchasing()
	{
		// Avoids registering the products a second time once initialization has succeeded.
		if (IsInitialized())
		{
			return;
		}

		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		
		builder.AddProduct(creditsConsumable100, ProductType.Consumable);
		builder.AddProduct(creditsConsumable523, ProductType.Consumable);
		builder.AddProduct(creditsConsumable1200, ProductType.Consumable);
		
		// Initialization is asynchronous: OnInitialized or OnInitializeFailed is called back
		// later, and a purchase tried before then takes the not-initialized branch.
		UnityPurchasing.Initialize(this, builder);
	}


	private bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	public void Buy100Credits()
	{
		BuyProductID(creditsConsumable100);
	}

	public void Buy523Credits()
	{
		BuyProductID(creditsConsumable523);
	}

	public void Buy1200Credits()
	{
		BuyProductID(creditsConsumable1200);
	}
	
	void BuyProductID(string productId)
	{
		if (IsInitialized())
		{
			UnityEngine.Purchasing.Product product = m_StoreController.products.WithID(productId);

			// WithID gives null for an id that was not registered, and availableToPurchase is
			// false when the store cannot offer the product.
			if (product != null && product.availableToPurchase)
			{
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				// Only starts the purchase; credits are granted later in ProcessPurchase once the
				// store confirms it.
				m_StoreController.InitiatePurchase(product);
                SoundManager.instance.PlaySingle(clickBuySound);
            }
			else
			{
				BigMessage.instance.Display("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		else
		{
			BigMessage.instance.Display("BuyProductID FAIL. Not initialized.");
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("OnInitialized: PASS");
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
		BigMessage.instance.Display("OnInitializeFailed InitializationFailureReason:" + error);
	}

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		if (String.Equals(args.purchasedProduct.definition.id, creditsConsumable100, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("100 Credits.", args.purchasedProduct.definition.id));
			SaveHelper.AddCredits(100);
            SoundManager.instance.PlaySingle(buySound);
        }
		else if (String.Equals(args.purchasedProduct.definition.id, creditsConsumable523, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("523 Credits.", args.purchasedProduct.definition.id));
			SaveHelper.AddCredits(523);
            SoundManager.instance.PlaySingle(buySound);
        }
		else if (String.Equals(args.purchasedProduct.definition.id, creditsConsumable1200, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("1200 Credits.", args.purchasedProduct.definition.id));
			SaveHelper.AddCredits(1200);
            SoundManager.instance.PlaySingle(buySound);
        }
		else
		{
			BigMessage.instance.Display("ProcessPurchase: FAIL. Unrecognized product.");
			Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
		}

		// Complete is returned for every branch, telling Unity IAP that nothing more is pending
		// for this transaction.
		return PurchaseProcessingResult.Complete;
	}
	
	public void OnPurchaseFailed(UnityEngine.Purchasing.Product i, PurchaseFailureReason p)
	{
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", i.definition.storeSpecificId, p));
	}
}
