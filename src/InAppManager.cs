/*
 * Builds the store catalogue from the serialized products at Start and keeps the store's answer;
 * Update then pushes it once to each splash and shop controller that registers itself. A purchase
 * shows the spinner, and an approved result credits the product's currency in PlayerPrefsPlus,
 * reports the sale to analytics and refreshes the shop.
 */
using UnityEngine;
using Billing;

/// <summary>
/// Persistent link to the app store. It opens the store at boot; once the store has answered, the
/// splash shows tap-to-continue and the shop shows the prices. A shop button id is an index into
/// products.
/// </summary>
public class InAppManager : MonoBehaviour
{
	private static InAppManager _instance;

	[HideInInspector]
	public InAppController InAppControllerRef;
	[HideInInspector]
	public SplashController SplashControllerRef;

	[SerializeField]
	private InAppProduct[] products;

	/// <summary>
	/// Null until the store answers; Update does nothing before then.
	/// </summary>
	private Product[] storeProducts;
	/// <summary>
	/// The controllers last served: one registered by a newly loaded scene is a different object,
	/// so it is served again.
	/// </summary>
	private SplashController splashTapShown;
	private InAppController pricesShown;

	void Awake()
	{
		if( Instance == null )
		{
			DontDestroyOnLoad( gameObject );
			Instance = this;
		}
		else if( Instance != this )
		{
			Destroy( gameObject );
		}
	}

	void Start()
	{
		Product[] _catalogue = new Product[ products.Length ];
		for( int i = 0; i < products.Length; i++ )
		{
			_catalogue[i] = new Product { productId = products[i].productId, price = products[i].price };
		}
		Store.Initialize( _catalogue, OnStoreReady );
	}

	public static InAppManager Instance
	{
		get { return _instance; }
		private set { _instance = value; }
	}

	void OnStoreReady( Product[] _products )
	{
		storeProducts = _products;
	}

	void Update()
	{
		if( storeProducts == null )
		{
			return;
		}

		if( SplashControllerRef != null && SplashControllerRef != splashTapShown )
		{
			splashTapShown = SplashControllerRef;
			SplashControllerRef.StartCoroutine( SplashControllerRef.ActiveTapObj( true, 1.0f ) );
		}

		if( InAppControllerRef != null && InAppControllerRef != pricesShown )
		{
			pricesShown = InAppControllerRef;
			// Bounded by both lengths: with four price labels and three store products, labels 0
			// to 2 get a price and label 3 keeps its text.
			for( int i = 0; i < InAppControllerRef.totalCostInfo.Length && i < storeProducts.Length; i++ )
			{
				InAppControllerRef.totalCostInfo[i].text = storeProducts[i].priceText;
			}
		}
	}

	/// <summary>
	/// The button id indexes products directly, and InAppControllerRef must already be registered
	/// for the spinner.
	/// </summary>
	public void PurchaseProduct( int _buttonId )
	{
		InAppControllerRef.SetSpinner( true );
		Store.Purchase( products[ _buttonId ].productId, OnPurchaseResult );
	}

	void OnPurchaseResult( string _productId, PurchaseState _state, string _receipt )
	{
		// A destroyed controller compares equal to null, so an answer arriving after the shop is
		// left returns here, before any crediting.
		if( InAppControllerRef == null )
		{
			Debug.Log( "InApp Controller is NULL" );
			return;
		}

		InAppControllerRef.SetSpinner( false );
		if( _state != PurchaseState.Approved )
		{
			InAppControllerRef.SetMessage( true, I2.Loc.ScriptLocalization.Get( "purchasefailed" ) );
			return;
		}

		// The loop does not stop at the first match: every product entry with this id is credited
		// and reported.
		for( int i = 0; i < products.Length; i++ )
		{
			if( products[i].productId == _productId )
			{
				// Any currency other than candy is added to the gold coin total.
				EKeys _key = products[i].currencyType == ECurrencyType.CURRENCY_TYPE_CANDY ? EKeys.KEY_TOTAL_CANDY : EKeys.KEY_TOTAL_GOLDCOIN;
				int _total = PlayerPrefsPlus.Instance.GetInt( _key.ToString() );
				PlayerPrefsPlus.Instance.SetInt( _key.ToString(), _total + products[i].amount );
				UnityAnalyticsController.controller.transactEvent( _productId, products[i].price, "USD", _receipt, null );
			}
		}

		InAppControllerRef.UpdateGoods();
		InAppControllerRef.SetMessage( true, I2.Loc.ScriptLocalization.Get( "purchasesuccess" ) );
	}

	public void RestorePurchase()
	{
		Store.Restore( ( bool _success, string[] _productIds ) =>
		{
			if( InAppControllerRef != null )
			{
				InAppControllerRef.SetMessage( true, I2.Loc.ScriptLocalization.Get( _success ? "restoresuccess" : "restorefailed" ) );
			}
		} );
	}
}


/// <summary>
/// One store product and what it gives.
/// </summary>
[System.Serializable]
public class InAppProduct
{
	public string productId;
	public float price;
	public ECurrencyType currencyType;
	public int amount;
}
