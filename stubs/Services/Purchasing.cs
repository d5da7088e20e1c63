// Stand-in for the store service (UnityEngine.Purchasing). Initialize answers OnInitialized
// with the products the builder added; every purchase is answered unpaid (OnPurchaseFailed)
// unless a test's own call has set the next one paid; Apple restore answers false.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class GooglePlay { public const string Name = "GooglePlay"; }

	public class IDs : IEnumerable
	{
		readonly List<(string id, string store)> ids = new List<(string, string)>();
		public void Add(string id, params string[] stores) { foreach (string s in stores) ids.Add((id, s)); }
		public IEnumerator GetEnumerator() => ids.GetEnumerator();
	}

	public class ProductDefinition
	{
		public string id;
		public ProductType type;
	}
	public class Product
	{
		public ProductDefinition definition;
		public bool availableToPurchase = true;
	}
	public class ProductCollection
	{
		internal readonly List<Product> all = new List<Product>();
		public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
	}
	public class PurchaseEventArgs
	{
		public Product purchasedProduct;
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}
	public interface IStoreExtension { }
	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}
	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}
	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
	}
	public class ConfigurationBuilder
	{
		internal readonly ProductCollection products = new ProductCollection();
		public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
		public ConfigurationBuilder AddProduct(string id, ProductType type) => AddProduct(id, type, null);
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			products.all.Add(new Product { definition = new ProductDefinition { id = id, type = type } });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>Only a test's own call sets this: the next purchase is then paid.</summary>
		public static bool NextPurchasePaid;
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Engine.Print("store: initialized with " + string.Join(", ", builder.products.all.Select(p => p.definition.id)));
			listener.OnInitialized(new Store(listener, builder.products), new Store(listener, builder.products));
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			readonly IStoreListener listener;
			public ProductCollection products { get; }
			public Store(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }
			public void InitiatePurchase(Product product)
			{
				if (NextPurchasePaid)
				{
					NextPurchasePaid = false;
					Engine.Print("store: purchase " + product.definition.id + " paid");
					listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
				}
				else
				{
					Engine.Print("store: purchase " + product.definition.id + " unpaid");
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				}
			}
			public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;
			public void RestoreTransactions(Action<bool> callback)
			{
				Engine.Print("store: restore answered false");
				callback(false);
			}
		}
	}
}
