// The host: the daily rewards scene: the calendar (RewardsView with its day-tile and spacer prefabs),
// the gold label, the back button, and the main camera and full-screen background that a tile's coin burst casts onto.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class RewardsScene
	{
		private const string RewardTile = "Rewards/RewardTile";
		private const string EmptyTile = "Rewards/EmptyRewardTile";

		public static void Build()
		{
			var canvas = Ui.Canvas("Rewards").transform;
			var view = Ui.Add<RewardsView>("Calendar", canvas);
			view.RewardPrefab = Resources.Load<GameObject>(RewardTile);
			view.EmptyRewardPrefab = Resources.Load<GameObject>(EmptyTile);

			var gold = Ui.Node("Gold", canvas);
			Ui.Label("Text", gold.transform);
			gold.AddComponent<ResourceLabel>().MyResourceLabelType = ResourceLabel.ResourceLabelType.Gold;

			var back = Ui.Button("BackButton", canvas, "Back").gameObject.AddComponent<BackButton>();
			back.GetComponent<Button>().onClick.AddListener(back.OnClick);

			new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
			// the camera's view (orthographic size 5, 16:9) on the layer that TouchManager.UIClickToWorldPoint casts onto
			var background = new GameObject("Background", typeof(BoxCollider)) { layer = LayerMask.NameToLayer("Background") };
			background.GetComponent<BoxCollider>().size = new Vector3(18f, 10f, 0f);
		}

		/// <summary>The calendar's tiles and the reward icons; the settings popup and its canvas.</summary>
		public static void RegisterPrefabs()
		{
			EngineHost.RegisterPrefab(RewardTile, Tile);
			EngineHost.RegisterPrefab(EmptyTile, () => Ui.Node("EmptyRewardTile", null));
			foreach (var icon in RewardsData.Rewards.Values.Select(reward => reward.icon).Distinct()) Art.Sprite("RewardIcons/" + icon);
			SettingsPrefabs.Register();
		}

		/// <summary>A day tile: a button with its title, icon, amount and the small and big (day 7) frames of each state.</summary>
		private static GameObject Tile()
		{
			var tile = Ui.Button("RewardTile", null).gameObject.AddComponent<SingleRewardView>();
			tile.gameObject.AddComponent<RewardsDayName>();
			tile.RewardTitle = Ui.Label("Title", tile.transform);
			tile.RewardImage = Ui.Image("Icon", tile.transform);
			tile.RewardValue = Ui.Label("Amount", tile.transform);
			tile.RewardContianerLocked = Ui.Image("Locked", tile.transform);
			tile.RewardContianerCollected = Ui.Image("Collected", tile.transform);
			tile.RewardContianerOpen = Ui.Image("Open", tile.transform);
			tile.RewardContianerLockedBig = Ui.Image("LockedBig", tile.transform);
			tile.RewardContianerCollectedBig = Ui.Image("CollectedBig", tile.transform);
			tile.RewardContianerOpenBig = Ui.Image("OpenBig", tile.transform);
			return tile.gameObject;
		}
	}
}
