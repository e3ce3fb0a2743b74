// The host: the pre-fight store scene: three tabs (outfits, power-ups, coins) with their bodies, the two
// item lists that StoreContentManager fills, the coin pack and earn-coins rows, the gold label, the back
// and fight buttons; and the store row and cross-promotion popup prefabs.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class PreFightScene
	{
		public static void Build()
		{
			var canvas = Ui.Canvas("Store").transform;
			canvas.gameObject.AddComponent<StoreTransitionManager>();
			var content = canvas.gameObject.AddComponent<StoreContentManager>();

			var tabs = Ui.Node("Tabs", canvas, typeof(TabContainer)).transform;
			content.PropsItemList = List("Outfits", canvas);
			Tab("OutfitsTab", tabs, "Outfits", content.PropsItemList.transform.parent);
			content.PowerUpsItemList = List("PowerUps", canvas);
			Tab("PowerUpsTab", tabs, "Power-ups", content.PowerUpsItemList.transform.parent);
			var coins = Ui.Node("Coins", canvas).transform;
			Tab("CoinsTab", tabs, "Coins", coins);

			CoinPack("GoldPack", coins, "BuyGoldPackButton");

			var earn = Ui.Node("EarnCoins", coins).AddComponent<EarnCoinsListItemView>();
			Ui.Label("Name", earn.transform, "Watch a video, earn 50 gold");
			var earnButton = Ui.Button("EarnCoinsButton", earn.transform, "Earn coins", earn.OnBuyClick);
			Set(earn, "BuyButton", earnButton);
			Set(earn, "BuyButtonLabel", earnButton.GetComponentInChildren<Text>());

			var gold = Ui.Node("Gold", canvas);
			Ui.Label("Text", gold.transform);
			gold.AddComponent<ResourceLabel>().MyResourceLabelType = ResourceLabel.ResourceLabelType.Gold;

			var back = Ui.Button("BackButton", canvas, "Back").gameObject.AddComponent<BackButton>();
			back.GetComponent<Button>().onClick.AddListener(back.OnClick);
			Ui.Button("FightButton", canvas, "Fight").gameObject.AddComponent<ObvadorLoadLevel>().LevelToLoad =
				HardcodedStrings.Scenes.SceneFight.ToString();
		}

		public static void RegisterPrefabs()
		{
			EngineHost.RegisterPrefab(Consts.STORE_LIST_ITEM_VIEW_PREFAB_NAME, Row);
			EngineHost.RegisterPrefab("BTSCrossPromotionPopUp", () =>
			{
				var popup = Popups.Message<BTSCrossPromotionPopUp>();
				popup.ParentRect = Ui.Node("Panel", popup.transform).GetComponent<RectTransform>();
				popup.ScrollRect = Ui.Add<ScrollRect>("Scroll", popup.ParentRect);
				popup.ItemsRect = Ui.Node("Items", popup.ScrollRect.transform).GetComponent<RectTransform>();
				popup.ScrollRect.content = popup.ItemsRect;
				return popup.gameObject;
			});
		}

		/// <summary>A tab header (button, label, click trigger added by TabHeader) opening the body.</summary>
		private static void Tab(string name, Transform parent, string label, Component body)
		{
			Ui.Button(name, parent, label).gameObject.AddComponent<TabHeader>().tabBody = body.gameObject;
		}

		/// <summary>A tab body that scrolls a list: the body holds the ScrollRect, its child "List" the rows.</summary>
		private static ListContainerInit List(string name, Transform parent)
		{
			var scroll = Ui.Add<ScrollRect>(name, parent);
			var list = Ui.Node("List", scroll.transform, typeof(HorizontalLayoutGroup), typeof(VerticalLayoutGroup), typeof(ContentSizeFitter));
			scroll.content = list.GetComponent<RectTransform>();
			return list.AddComponent<ListContainerInit>();
		}

		/// <summary>ListPrefabs/ListItemView: one store row with every field ListItemView reads and its three buttons wired.</summary>
		private static GameObject Row()
		{
			var row = Ui.Node("ListItemView", null).AddComponent<ListItemView>();
			row.gameObject.AddComponent<StoreRowName>();
			var t = row.transform;
			Set(row, "ItemBackgroundImage", Ui.Image("Background", t));
			Set(row, "ItemImage", Ui.Image("ItemImage", t));
			Set(row, "NameLabel", Ui.Label("Name", t));
			Set(row, "DescriptionText", Ui.Label("Description", t));
			Set(row, "PriceIcon", Ui.Image("PriceIcon", t));
			Set(row, "PriceLabel", Ui.Label("Price", t));
			var amount = Ui.Label("Amount", t);
			amount.gameObject.SetActive(false);
			Set(row, "AmountLabel", amount);
			var badge = Ui.Image("RecentlyUnlockedBadge", t);
			Ui.Label("Text", badge.transform, "New!");
			Set(row, "RecentlyUnlockedBadge", badge);
			Set(row, "EquippedIcon", Ui.Image("EquippedIcon", t));

			var buy = Ui.Button("BuyButton", t, "Buy", row.OnBuyClick);
			Set(row, "BuyButton", buy);
			Set(row, "BuyButtonLabel", buy.GetComponentInChildren<Text>());
			var equip = Ui.Button("EquipButton", t, "Equip", row.OnEquipClick);
			Set(row, "EquipButton", equip);
			Set(row, "EquipButtonLabel", equip.GetComponentInChildren<Text>());
			Set(row, "LockedButton", Ui.Button("LockedButton", t, "Locked", row.OnLockedClick));
			return row.gameObject;
		}

		/// <summary>A [SerializeField] field of the component, as the inspector sets it.</summary>
		private static void Set(Component component, string field, object value)
		{
			for (var type = component.GetType(); type != null; type = type.BaseType)
			{
				var info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (info == null) continue;
				info.SetValue(component, value);
				return;
			}
		}

		/// <summary>The gold pack's view: its name, gold amount, price and buy button (the store's coins tab and the mini shop).</summary>
		public static CoinPackListItemView CoinPack(string name, Transform parent, string buyButtonName)
		{
			var pack = Ui.Node(name, parent).AddComponent<CoinPackListItemView>();
			pack.Sku = VirtualItemId.gold_pack_1;
			pack.NameLabel = Ui.Label("NameLabel", pack.transform);
			pack.GoldAmount = Ui.Label("GoldAmount", pack.transform);
			pack.BuyButton = Ui.Button(buyButtonName, pack.transform, string.Empty, pack.OnBuyClick);
			pack.BuyLabel = pack.BuyButton.GetComponentInChildren<Text>();
			return pack;
		}
	}
}
