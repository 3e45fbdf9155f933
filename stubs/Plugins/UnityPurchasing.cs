// Stand-in for Unity IAP (namespace UnityEngine.Purchasing): the in-app billing of the app stores.
// There is no store and no payment here. Initialize answers at once with a controller holding the
// configured products, each with a plain price by its type (the store's data, not the game's):
// consumables "$0.99", non-consumables "$1.99". A purchase is answered UNPAID
// (OnPurchaseFailed with UserCancelled) unless a test's own code has set
// UnityPurchasing.ApprovePurchasesForTests = true, then it is granted (ProcessPurchase).
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable
	}

	public enum PurchaseProcessingResult
	{
		Complete
	}

	public enum InitializationFailureReason
	{
	}

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		ExistingPurchasePending,
		ProductUnavailable,
		UserCancelled,
		DuplicateTransaction,
		Unknown
	}

	public interface IPurchasingModule
	{
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		private static StandardPurchasingModule instance;

		private StandardPurchasingModule()
		{
		}

		public static StandardPurchasingModule Instance()
		{
			if (instance == null)
			{
				instance = new StandardPurchasingModule();
			}
			return instance;
		}
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public ProductType type { get; private set; }

		internal ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			this.type = type;
		}
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; private set; }
		public decimal localizedPrice { get; private set; }

		internal ProductMetadata(string localizedPriceString, decimal localizedPrice)
		{
			this.localizedPriceString = localizedPriceString;
			this.localizedPrice = localizedPrice;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }

		internal Product(ProductDefinition definition, ProductMetadata metadata)
		{
			this.definition = definition;
			this.metadata = metadata;
		}
	}

	public class ProductCollection
	{
		private readonly List<Product> all = new List<Product>();

		internal void Add(Product product)
		{
			all.Add(product);
		}

		/// <summary>The product with that id, or null when none was configured.</summary>
		public Product WithID(string id)
		{
			foreach (Product product in all)
			{
				if (product.definition.id == id)
				{
					return product;
				}
			}
			return null;
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		private ConfigurationBuilder()
		{
		}

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		/// <summary>Adds a product; the same id again replaces the earlier entry.</summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.RemoveAll(p => p.id == id);
			products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
		void ConfirmPendingPurchase(Product product);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : class;
	}

	public interface IAppleExtensions
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public static class UnityPurchasing
	{
		/// <summary>
		/// Off: every purchase is answered unpaid. Only a test's own code sets it (nothing in the game,
		/// the player or the environment does); while on, purchases are granted.
		/// </summary>
		public static bool ApprovePurchasesForTests;

		/// <summary>Ids of the products whose purchase was started, in order.</summary>
		public static readonly List<string> PurchaseRequests = new List<string>();

		/// <summary>Ids of the products granted through ProcessPurchase, in order.</summary>
		public static readonly List<string> GrantedPurchases = new List<string>();

		public static string PriceString(ProductType type)
		{
			return type == ProductType.Consumable ? "$0.99" : "$1.99";
		}

		public static decimal Price(ProductType type)
		{
			return type == ProductType.Consumable ? 0.99m : 1.99m;
		}

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			StandInStoreController controller = new StandInStoreController(listener);
			foreach (ProductDefinition definition in builder.products)
			{
				controller.products.Add(new Product(definition,
					new ProductMetadata(PriceString(definition.type), Price(definition.type))));
			}
			Debug.Log("IAP: store initialized with " + builder.products.Count + " products");
			listener.OnInitialized(controller, new StandInExtensionProvider());
		}
	}

	internal class StandInStoreController : IStoreController
	{
		private readonly IStoreListener listener;
		private readonly ProductCollection collection = new ProductCollection();

		internal StandInStoreController(IStoreListener listener)
		{
			this.listener = listener;
		}

		public ProductCollection products
		{
			get { return collection; }
		}

		public void InitiatePurchase(Product product)
		{
			if (product == null)
			{
				Debug.Log("IAP: purchase of no product ignored");
				return;
			}
			UnityPurchasing.PurchaseRequests.Add(product.definition.id);
			if (UnityPurchasing.ApprovePurchasesForTests)
			{
				Debug.Log("IAP: purchase of " + product.definition.id + " approved (test)");
				UnityPurchasing.GrantedPurchases.Add(product.definition.id);
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			}
			else
			{
				Debug.Log("IAP: purchase of " + product.definition.id + " not paid (no store here)");
				listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
			}
		}

		public void ConfirmPendingPurchase(Product product)
		{
			// Nothing is ever pending here.
		}
	}

	internal class StandInExtensionProvider : IExtensionProvider
	{
		private readonly StandInAppleExtensions apple = new StandInAppleExtensions();

		public T GetExtension<T>() where T : class
		{
			return apple as T;
		}
	}

	internal class StandInAppleExtensions : IAppleExtensions
	{
		public void RestoreTransactions(Action<bool> callback)
		{
			Debug.Log("IAP: restore transactions: nothing to restore");
			if (callback != null)
			{
				callback(true);
			}
		}
	}
}
