// The shop scenes: ShopScene (ShopMain with the category icons, the parts of each category with
// their prices, the select window, the cat and the common menu) and PointShopScene (PointShopMain
// with the five point packs, their confirmation, the not-bought window and the cat).
using UnityEngine;

public static partial class Scenes
{
	private static void RegisterShop()
	{
		EngineHost.Scenes["ShopScene"] = ShopScene;
		EngineHost.Scenes["PointShopScene"] = PointShopScene;
	}

	#region ShopScene

	// categories as CategoryIcon numbers them (open01Parts..open11Parts): ShopIcon part numbers 0..10
	private const int SHOP_CATEGORY_MAX = 11;

	private static void ShopScene()
	{
		GameObject root = Obj("UI Root", null);
		Cam("Camera", root, true, true);
		GameObject panel = Obj("Panel", root, typeof(UIPanel));
		GameObject mainObject = Obj("ShopMain", panel);
		ShopMain shop = mainObject.AddComponent<ShopMain>();

		// the common menu: back, option, help, the points, and the select window that the shop
		// shares with it (buy / cancel of a part, or the way to the point shop when points are short)
		GameObject cover = Obj("Cover", panel, typeof(UISprite), typeof(BoxCollider));
		cover.SetActive(false);
		GameObject select = Obj("SelectWindow", panel);
		select.transform.localScale = Vector3.zero;
		TweenScale selectTween = select.AddComponent<TweenScale>();
		selectTween.from = Vector3.zero;
		selectTween.to = Vector3.one;
		selectTween.duration = 0.3f;
		selectTween.enabled = false;
		Button("YesButton", select, null, "onButton").GetComponent<UIButton>().isEnabled = false;
		Button("NoButton", select, null, "onButtonSecond").GetComponent<UIButton>().isEnabled = false;
		Sprite("PointNotice", select, false);
		select.SetActive(false);
		CommonMenu common = ShopCommonMenu(root, select, cover);
		Set(shop, "m_commonMenu", common);

		// the cat that bows when a part is bought
		CatObject cat = ShopCat(panel);

		// the point shop button and the overlay that stands it out
		Set(shop, "m_pointShopButton", Button("PointShopButton", panel, mainObject, "openPointShop"));
		Set(shop, "m_pointShopAlpha", Sprite("PointShopAlpha", panel));

		// the category scroll: CategoryIcon makes Button01..Button11 sending open01Parts..open11Parts to ShopMain
		GameObject typePanel = Obj("TypeScrollPanel", root, typeof(UIPanel), typeof(UIDraggablePanel));
		shop.m_typeScrollPanel = typePanel;
		shop.m_typeScrollCollider = Obj("TypeScrollCollider", root, typeof(BoxCollider), typeof(UIDragPanelContents));
		GameObject typeBar = Obj("TypeScrollBar", root, typeof(UIScrollBar));
		SliderArrow sliderArrow = typeBar.AddComponent<SliderArrow>();
		sliderArrow.m_arrowArray = new[] { Sprite("TypeArrowLeft", typeBar), Sprite("TypeArrowRight", typeBar) };
		CategoryIcon category = Obj("CategoryIcon", typePanel).AddComponent<CategoryIcon>();
		category.transform.localPosition = new Vector3(0f, -200f, 0f);
		Set(category, "m_mainObject", mainObject);
		Set(category, "m_sliderArrow", sliderArrow);
		Set(category, "m_scrollCollider", shop.m_typeScrollCollider.GetComponent<BoxCollider>());
		Set(shop, "m_categoryIcon", category);

		// the parts scroll: one ShopIcon a category (hidden until its category is chosen), which
		// makes an icon_NN button a part with its price and its sold-out mark
		GameObject partsPanel = Obj("ScrollPanel", root, typeof(UIPanel), typeof(UIDraggablePanel));
		shop.m_scrollPanel = partsPanel;
		shop.m_scrollCollider = Obj("ScrollCollider", root, typeof(BoxCollider), typeof(UIDragPanelContents));
		shop.m_scrollCollider.SetActive(false);
		GameObject partsBar = Obj("ScrollBar", root, typeof(UIScrollBar));
		partsBar.AddComponent<ShopArrow>().m_arrowArray = new[] { Sprite("ArrowLeft", partsBar), Sprite("ArrowRight", partsBar) };
		shop.m_partsScrollButton = new GameObject[SHOP_CATEGORY_MAX];
		for (int i = 0; i < SHOP_CATEGORY_MAX; i++) {
			GameObject parts = Obj("Parts" + (i + 1).ToString("00"), partsPanel);
			ShopIcon icon = parts.AddComponent<ShopIcon>();
			Set(icon, "m_partsNo", i);
			Set(icon, "m_selectWindow", select);
			Set(icon, "m_coverObject", cover);
			Set(icon, "m_commonMenu", common);
			Set(icon, "m_catObject", cat);
			parts.SetActive(false);
			shop.m_partsScrollButton[i] = parts;
		}
	}

	/// <summary>The common menu of the shop: back (to the scene before), option, help (the shop's page), the points.</summary>
	private static CommonMenu ShopCommonMenu(GameObject root, GameObject select, GameObject cover)
	{
		GameObject commonPanel = Obj("CommonPanel", root, typeof(UIPanel));
		commonPanel.tag = "Common_Panel";
		CommonMenu common = commonPanel.AddComponent<CommonMenu>();
		common.backButton = Button("BackButton", commonPanel, commonPanel, "backScene");
		common.optionButton = Button("OptionButton", commonPanel, commonPanel, "openOptionWindow");
		common.helpButton = Button("HelpButton", commonPanel, commonPanel, "openHelpWindowShop");
		common.coverObject = cover;
		common.optionCover = Sprite("OptionCover", commonPanel, false);
		common.selectObject = select;

		GameObject optionWindow = Obj("OptionWindow", commonPanel);
		optionWindow.transform.localPosition = new Vector3(0f, -800f, 0f);
		optionWindow.AddComponent<OptionWindow>();
		common.optionWindow = optionWindow;

		GameObject helpWindow = Obj("HelpWindow", commonPanel);
		helpWindow.transform.localPosition = new Vector3(0f, 800f, 0f);
		DescriptionWindow description = helpWindow.AddComponent<DescriptionWindow>();
		Set(description, "m_titleObject", Obj("HelpTitle", helpWindow, typeof(UILabel)));
		Set(description, "m_descObject", Obj("HelpDesc", helpWindow, typeof(UILabel)));
		Set(description, "m_backButton", Button("HelpCloseButton", helpWindow, helpWindow, "closeProcess"));
		Set(description, "m_commonMenu", common);
		common.helpWindow = helpWindow;

		Obj("PointLabel", commonPanel, typeof(UILabel), typeof(PointLabel));
		return common;
	}

	/// <summary>The cat of both shops: its animation (ojigi), eyes, koban and ooban, open and closed.</summary>
	private static CatObject ShopCat(GameObject parent)
	{
		GameObject catObject = Obj("Cat", parent, typeof(Animation));
		catObject.transform.localPosition = new Vector3(22f, -300f, 10f);
		CatObject cat = catObject.AddComponent<CatObject>();
		cat.m_eyeObjects = new[] { Sprite("Eye01", catObject), Sprite("Eye02", catObject) };
		cat.m_kobanObjects = new[] { Sprite("Koban01", catObject), Sprite("Koban02", catObject) };
		cat.m_oobanObjects = new[] { Sprite("Ooban01", catObject), Sprite("Ooban02", catObject) };
		return cat;
	}

	private static GameObject ShopLabel(string name, GameObject parent)
	{
		return Obj(name, parent, typeof(UILabel));
	}

	#endregion

	#region PointShopScene

	private const int POINT_PACK_MAX = 5;

	private static void PointShopScene()
	{
		// the store is opened by NinjaPointManager when the game first asks for the points (the
		// menu's point label does, on the way here); started directly, the scene asks as the menu would
		_ = NinjaPointManager.Instance;

		GameObject root = Obj("UI Root", null);
		Cam("Camera", root, true, true);
		GameObject panel = Obj("Panel", root, typeof(UIPanel));
		GameObject mainObject = Obj("PointShopMain", panel);
		PointShopMain pointShop = mainObject.AddComponent<PointShopMain>();

		// the packs: PointShopMain sends buyItem00Store..buyItem04Store and fills the labels from the store
		GameObject[] packs = new GameObject[POINT_PACK_MAX];
		for (int i = 0; i < POINT_PACK_MAX; i++) {
			GameObject pack = Button("PackButton" + (i + 1).ToString("00"), panel, null, null);
			Vector3 place = new Vector3(-300f + 150f * i, 100f, 0f);
			pack.transform.localPosition = place + new Vector3(0f, 640f, 0f);
			TweenPosition tween = pack.AddComponent<TweenPosition>();
			tween.from = pack.transform.localPosition;
			tween.to = place;
			tween.duration = 0.5f;
			tween.enabled = false;
			ShopLabel("point_label", pack);
			ShopLabel("price_label", pack);
			packs[i] = pack;
		}
		Set(pointShop, "m_buttonFab", packs);
		Set(pointShop, "m_catObject", ShopCat(panel));

		// covers: [0] while the confirmation is open, [1] while the store is buying
		Set(pointShop, "m_coverCollider", new[] { ShopCover("SelectCover", panel), ShopCover("StoreCover", panel) });

		// the window that tells that the points could not be bought: waits above the screen
		GameObject notBuy = Sprite("NotBuyWindow", panel);
		notBuy.transform.localPosition = new Vector3(0f, 540f, 0f);
		Set(pointShop, "m_notBuyWindow", notBuy);

		// the confirmation of a pack: its icon, description, price and points, buy and cancel
		GameObject select = Obj("SelectObject", panel);
		select.transform.localScale = Vector3.zero;
		TweenScale selectTween = select.AddComponent<TweenScale>();
		selectTween.from = Vector3.zero;
		selectTween.to = Vector3.one;
		selectTween.duration = 0.3f;
		selectTween.enabled = false;
		Set(pointShop, "m_itemIcon", Sprite("ItemIcon", select));
		Set(pointShop, "m_descPlate", Sprite("DescPlate", select));
		Set(pointShop, "m_descLabel", ShopLabel("DescLabel", select).GetComponent<UILabel>());
		Set(pointShop, "m_priceLabel", ShopLabel("PriceLabel", select).GetComponent<UILabel>());
		Set(pointShop, "m_pointLabel", ShopLabel("PackPointLabel", select).GetComponent<UILabel>());
		Button("YesButton", select, mainObject, "buyCurrencyPack");
		Button("NoButton", select, mainObject, "closeSelectObjectCancel");
		select.SetActive(false);
		Set(pointShop, "m_selectObject", select);

		// back to the shop, and the points held
		Button("BackButton", panel, mainObject, "backMenuScene");
		Obj("PointLabel", panel, typeof(UILabel), typeof(PointLabel));
	}

	private static GameObject ShopCover(string name, GameObject parent)
	{
		GameObject cover = Obj(name, parent, typeof(UISprite), typeof(BoxCollider));
		cover.SetActive(false);
		return cover;
	}

	#endregion
}
