/*
 * One shop entry: it shows its name texture, tints itself by lock and purchase state, and passes
 * purchases to the InAppbilling component. RefleshStatus asks IAB for the product's status and
 * copies it into a PlayerPrefs key built from product_id, using that saved value instead when IAB
 * returns -1. The purchase callbacks set the status to 1 and write it to the same key.
 */
using Boo.Lang.Runtime;
using UnityScript.Lang;
[UnityEngine.AddComponentMenu("Game/Shop/Item")]
[System.Serializable]
public class ShopItem : UnityEngine.MonoBehaviour
{
	public InAppbilling IAB;
	public System.String product_id;
	public System.String unlockCondition;
	public System.Boolean locked;
	public UnityEngine.GameObject displayObject;
	public UnityEngine.Texture2D[] nameTextures;
	public System.Int32 itemStatus;
	private System.Int32 language;
	private System.String localPrefKeyName;

	public virtual void OnEnable()
	{
		// Unity runs OnEnable before Start, so the key exists when Start calls RefleshStatus.
		localPrefKeyName = RuntimeServices.op_Addition("IAB_Local_", product_id);
	}

	public virtual void Awake()
	{
		// The detail display stays hidden until Select is called.
		displayObject.SetActiveRecursively(false);
	}

	public virtual void Start()
	{
		language = UnityEngine.PlayerPrefs.GetInt("Language", 0);
		this.renderer.material.mainTexture = nameTextures[language];
		RefleshStatus();
	}

	public virtual void Update()
	{
	}

	public virtual void Select()
	{
		displayObject.SetActiveRecursively(true);
	}

	public virtual void DisSelect()
	{
		displayObject.SetActiveRecursively(false);
	}

	public virtual void RefleshStatus()
	{
		// An empty unlockCondition leaves locked as set in the inspector; otherwise the item
		// unlocks only when IAB reports that product as 1.
		if ((unlockCondition.Length > 0))
		{
			var conditionStatus = IAB.GetPurchased(unlockCondition);
			if ((conditionStatus == 1))
			{
				locked = false;
			}
			else
			{
				locked = true;
			}
		}
		if (locked)
		{
			this.gameObject.renderer.material.SetColor("_TintColor", new UnityEngine.Color(0.3f, 0.3f, 0.3f, 0.3f));
		}
		// -1 is handled as no answer, so the last saved value is used; any other value overwrites
		// the saved one.
		itemStatus = IAB.GetPurchased(product_id);
		if ((itemStatus == -1))
		{
			itemStatus = UnityEngine.PlayerPrefs.GetInt(localPrefKeyName, 0);
		}
		else
		{
			UnityEngine.PlayerPrefs.SetInt(localPrefKeyName, itemStatus);
		}
		// The blue purchased tint is set after the grey locked tint, so it replaces it.
		if ((itemStatus == 1))
		{
			this.gameObject.renderer.material.SetColor("_TintColor", new UnityEngine.Color(0.3f, 0.5f, 1f, 0.5f));
		}
	}

	public virtual void Buy()
	{
		IAB.Buy(product_id, this.gameObject);
	}

	public virtual void BuySuccessed(System.String p_id)
	{
		// A mismatched p_id is only logged; the item is still marked as bought.
		if (p_id.Equals(product_id))
		{
		}
		else
		{
			UnityEngine.Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Don't match product id in ShopItem. ProductID = ", product_id), " p_id = "), p_id));
		}
		UnityEngine.Debug.Log(RuntimeServices.op_Addition("ShopItem Buy Successed. ProductID = ", p_id));
		itemStatus = 1;
		UnityEngine.PlayerPrefs.SetInt(localPrefKeyName, 1);
	}

	/// <summary>
	/// Same effect as BuySuccessed, without the id check or logging.
	/// </summary>
	public virtual void BuySuccessedReflesh()
	{
		itemStatus = 1;
		UnityEngine.PlayerPrefs.SetInt(localPrefKeyName, 1);
	}
}
