/*
 * Binds one shop entry's child widgets under a given root by fixed names and toggles that root
 * with Show. Init and Show do not assign itemid, itemCount or money.
 */
using UnityEngine;

struct ShopTeam
{
	public GameObject	mainUI;
	public UILabel		UIName;
	public UILabel		UINum;
	public GameObject	UIdazhe;	
	public GameObject	UIzhekou;
	public GameObject	UIhot;
	public GameObject	xiangou;
	public UILabel		UITime;	
	public UILabel		UIJiage1;	
	public UILabel		UIJiage2;
	public UISprite		spriteItem;

	public int			itemid;
	public uint			itemCount;
	public uint			money;

	public void Init(GameObject MainUI)
	{
		// A null or destroyed root leaves every field unassigned, so Show would have no object to
		// toggle.
		if (!MainUI)
		{
			return;
		}

		// The gameObject of a GameObject is the object itself, so mainUI is the passed root.
		mainUI		= MainUI.gameObject;
		UIName		= MainUI.transform.Find("Label_name").GetComponent<UILabel>();
		UINum		= MainUI.transform.Find("LabelNum").GetComponent<UILabel>();
		UIdazhe		= MainUI.transform.Find("dazhe").gameObject;
		UIzhekou	= MainUI.transform.Find("zhekou").gameObject;
		UIhot		= MainUI.transform.Find("hot").gameObject;
		// The time label is looked up through the xiangou child, so it is hidden whenever xiangou
		// is inactive.
		UITime		= MainUI.transform.Find ("xiangou/LabelTime").GetComponent<UILabel>();
		xiangou		= MainUI.transform.Find("xiangou").gameObject;
		UIJiage1	= MainUI.transform.Find("jiage1").GetComponent<UILabel>();
		UIJiage2	= MainUI.transform.Find("jiage2").GetComponent<UILabel>();
		spriteItem	= MainUI.transform.Find("Sprite_item").GetComponent<UISprite>();
	}

	public void Show(bool show)
	{
		mainUI.SetActive(show);
	}
}
