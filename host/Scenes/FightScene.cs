// The host: the fight scene (build index 3): the fight GUI with its punch buttons, guided attacks,
// specials, timer, pause and countdown, the level, punch manager, bot and tutorial, the player and
// the master; and the prefabs the fight loads: the stone, the effects, the coin and the fight popups.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class FightScene
	{
		/// <summary>
		/// The steps run in a fixed order: camera, canvas and FightGuiManager, then the HUD,
		/// attacks, specials and effects fill gui fields that the punch manager and bot read
		/// afterwards; FightStarter is added last, once every object above exists.
		/// </summary>
		public static void Build()
		{
			var camera = new GameObject("Main Camera", typeof(Camera));
			camera.tag = "MainCamera";
			// The shake component is on the main camera, and the GUI manager gets it as PlayCamera
			// just below.
			var shake = camera.AddComponent<CameraShake>();
			shake.ShakeDistance = 0.1f;
			shake.ShakeSpeed = 0.3f;
			shake.ShakeCount = 5;

			var canvas = Ui.Canvas("FightCanvas").transform;
			var gui = canvas.gameObject.AddComponent<FightGuiManager>();
			gui.PlayCamera = shake;
			new GameObject("Level").AddComponent<LevelAttributes>();

			// Hud returns the clock's BotEnabler with its bot still unset, because the bot can
			// only be built once the punch manager exists.
			var botEnabler = Hud(gui, canvas);
			Attacks(gui, canvas);
			Specials(gui, canvas);
			Effects(gui, canvas);

			// The punch manager copies both punch buttons from gui, so Attacks must run first; if
			// these lines came before it, both fields would be null.
			var punches = new GameObject("PunchManager").AddComponent<PunchManager>();
			punches.LeftPunchButton = gui.PunchButtonL;
			punches.RightPunchButton = gui.PunchButtonR;
			// Bot needs the punch manager, and the enabler gets the finished bot back, which links
			// clock, enabler, bot and punch manager in that order.
			botEnabler.bot = Bot(gui, canvas, punches);

			var pause = Ui.Button("PauseButton", canvas, "Pause");
			pause.onClick.AddListener(pause.gameObject.AddComponent<PauseButton>().OnClick);
			gui.PauseButton = pause;
			// The panel is built while active, so its Continue button and PausePanel are created,
			// and it is hidden only afterwards; the Continue button gets no listener here.
			var pausePanel = Ui.Image("PausePanel", canvas).gameObject;
			Ui.Button("ContinueButton", pausePanel.transform, "Continue");
			gui.PausePanel = pausePanel.AddComponent<PausePanel>();
			pausePanel.SetActive(false);

			Tutorial(canvas);
			Characters(gui);
			new GameObject("FightStarter").AddComponent<FightStarter>();
		}

		/// <summary>The timer (a tap on its clock counts towards the bot), stone id and health, gold multiplier, countdown.</summary>
		private static BotEnabler Hud(FightGuiManager gui, Transform canvas)
		{
			var clock = Ui.Button("Clock", canvas);
			gui.GuiTimerText = Ui.Label("Timer", clock.transform);
			var botEnabler = clock.gameObject.AddComponent<BotEnabler>();
			clock.onClick.AddListener(botEnabler.OnClock);

			gui.StoneIDLabel = Ui.Label("StoneID", canvas);
			gui.StoneHealthBar = Ui.Slider("StoneHealth", canvas);
			gui.GoldMultilayerUI = Ui.Label("GoldMultiplier", canvas);

			var countdown = Ui.Node("Countdown", canvas).AddComponent<CountdownPanelController>();
			countdown.countDownText = Ui.Label("CountdownText", countdown.transform);
			// The countdown's animator runs the controller from Countdown below, whose events
			// change its label.
			countdown.gameObject.AddComponent<Animator>().runtimeAnimatorController = Countdown();
			gui.CountDownPanelController = countdown;

			// NewHighScore gets only an Animator, and no controller is assigned here; the confetti
			// node starts hidden.
			gui.NewHighScoreAnimation = Ui.Node("NewHighScore", canvas).AddComponent<Animator>();
			gui.Confetti = Ui.Node("Confetti", canvas);
			gui.Confetti.SetActive(false);
			return botEnabler;
		}

		/// <summary>The guided attack icons, the two punch buttons (right punches, left kicks, both headbutt) and the combo bar.</summary>
		private static void Attacks(FightGuiManager gui, Transform canvas)
		{
			// Only a name is set on each attack sprite.
			gui.imgAttackPunch = new Sprite { name = "AttackPunch" };
			gui.imgAttackKick = new Sprite { name = "AttackKick" };
			gui.imgAttackHead = new Sprite { name = "AttackHead" };
			var guided = Ui.Node("GuidedAttacks", canvas).transform;
			// Five slots for the guided attack sequence and one effect image all sit under the
			// GuidedAttacks node.
			gui.Img1 = Ui.Image("Attack1", guided);
			gui.Img2 = Ui.Image("Attack2", guided);
			gui.Img3 = Ui.Image("Attack3", guided);
			gui.Img4 = Ui.Image("Attack4", guided);
			gui.Img5 = Ui.Image("Attack5", guided);
			gui.ImgAttackEffect = Ui.Image("AttackEffect", guided);
			gui.hitIconAnimator = Ui.Node("HitIcon", canvas).AddComponent<Animator>();

			// The R button has IsRight set to true and the L button has it false; the punch
			// manager later reads both from these gui fields.
			gui.PunchButtonR = PunchButton("PunchButtonR", canvas, true);
			gui.PunchButtonL = PunchButton("PunchButtonL", canvas, false);

			gui.ComboBar = Ui.Node("ComboBar", canvas);
			gui.ComboSliderFill = Ui.Image("ComboFill", gui.ComboBar.transform);
			gui.ComboTextAnimation = Ui.Label("ComboText", canvas).gameObject.AddComponent<Animator>();
		}

		private static PunchButton PunchButton(string name, Transform canvas, bool isRight)
		{
			// The punch button is a bare node with an Image rather than a Ui.Button, so it has no
			// Button and no click listener is wired here.
			var button = Ui.Node(name, canvas, typeof(Image)).AddComponent<PunchButton>();
			button.IsRight = isRight;
			return button;
		}

		/// <summary>The four special buttons, each with its count, and the hint hidden once the fight starts.</summary>
		private static void Specials(FightGuiManager gui, Transform canvas)
		{
			// Each field is tied to its special by MyType, not by its position: Spec3 is
			// SlowTheClock and Spec4 is SuperHit, the reverse of their order in SpecialType.
			gui.Spec2 = Special("SpecialGoldMultiplier", canvas, SpecialType.GoldMultiplier);
			gui.Spec3 = Special("SpecialSlowClock", canvas, SpecialType.SlowTheClock);
			gui.Spec4 = Special("SpecialSuperHit", canvas, SpecialType.SuperHit);
			gui.Spec5 = Special("SpecialSkipStones", canvas, SpecialType.SkipStones);
			gui.PreFightSpecialsToHide = Ui.Node("PreFightSpecials", canvas);
			Ui.Label("Text", gui.PreFightSpecialsToHide.transform, "Use a special before you start!");
		}

		private static SpecialButton Special(string name, Transform canvas, SpecialType type)
		{
			// The label "0" is the count text the button starts with, and the button's sprite is
			// replaced with Art.Blank.
			var button = Ui.Button(name, canvas, "0");
			button.image.sprite = Art.Blank;
			var special = button.gameObject.AddComponent<SpecialButton>();
			special.MyType = type;
			button.onClick.AddListener(special.OnClick);
			return special;
		}

		/// <summary>The super hit's lightning and player glow, and the slow clock's cloak.</summary>
		private static void Effects(FightGuiManager gui, Transform canvas)
		{
			// The lightning images and the flash panel are children of the effect node, so they
			// move and hide along with it.
			var lightning = Ui.Node("Lightning", canvas).AddComponent<PlayerLightningEffect>();
			lightning.LightningImage1 = Ui.Image("Lightning1", lightning.transform);
			lightning.LightningImage2 = Ui.Image("Lightning2", lightning.transform);
			lightning.FlashPanel = Ui.Image("Flash", lightning.transform);
			gui.LightningEffect = lightning;
			gui.CloakEffect = Ui.Node("CloakEffect", canvas).AddComponent<Animator>();
		}

		/// <summary>The bot: off until enabled, then one attack every ClickSpeed seconds.</summary>
		private static BotScript Bot(FightGuiManager gui, Transform canvas, PunchManager punches)
		{
			var bot = new GameObject("Bot").AddComponent<BotScript>();
			// ClickSpeed ranges from 0.1 to 1 and starts at 0.25. Under the rule in the summary
			// the bot then attacks every 0.25 s, four times a second; at the limits that is ten
			// times a second or once a second.
			bot.ClickSpeed = Ui.Slider("BotSpeed", canvas, 0.1f, 1f);
			bot.ClickSpeed.value = 0.25f;
			bot.PunchMan = punches;
			// The bot is disabled here; the BotEnabler from Hud holds the reference to it.
			bot.enabled = false;
			gui.Bot = bot;
			return bot;
		}

		/// <summary>
		/// The tutorial: its background and three panels (kick, punch, headbutt), each skippable; the
		/// headbutt panel also holds the two buttons that a double touch presses.
		/// </summary>
		private static void Tutorial(Transform canvas)
		{
			var tutorial = Ui.Node("Tutorial", canvas).AddComponent<TutorialManager>();
			// backgroung is the component's own field name. The background is a child of the
			// canvas, not of the tutorial node, so it does not change the panel indexes used
			// below; it starts hidden.
			tutorial.backgroung = Ui.Image("TutorialBackground", canvas).gameObject;
			tutorial.backgroung.SetActive(false);
			var panels = new[] { "Tap left to kick", "Tap right to punch", "Tap both to headbutt" };
			// The panels are created as the kick, punch and headbutt panels in that order, so they
			// become children 0, 1 and 2 of the tutorial node; each one starts hidden.
			for (var i = 0; i < panels.Length; i++)
			{
				var panel = Ui.Node("TutorialPanel" + (i + 1), tutorial.transform);
				Ui.Label("Text", panel.transform, panels[i]);
				Ui.Button("SkipButton", panel.transform, "Skip", tutorial.Skip);
				panel.SetActive(false);
			}
			foreach (var isLeft in new[] { true, false })
			{
				// GetChild(2) is TutorialPanel3, the headbutt panel; any child added to the
				// tutorial node before the panels would shift this index.
				var head = Ui.Image(isLeft ? "TutorialHeadLeft" : "TutorialHeadRight", tutorial.transform.GetChild(2)).gameObject.AddComponent<TutorialHeadAttackButton>();
				head.isLeft = isLeft;
				head.TutorialManager = tutorial;
			}
		}

		/// <summary>The player at its start point with its glow, and the master, both Spine characters.</summary>
		private static void Characters(FightGuiManager gui)
		{
			var player = Character("Player", Skeletons.Player(), Consts.PLAYER_INIT_POSITION);
			player.AddComponent<PlayerController>();
			player.AddComponent<ObvadorPlayerAnimation>();
			// SetParent with false keeps the glow's local position of zero, so it sits at the
			// player's position.
			gui.PlayerEffect = new GameObject("PlayerEffect").AddComponent<ParticleSystem>();
			gui.PlayerEffect.transform.SetParent(player.transform, false);

			var master = Character("Master", Skeletons.Master(), Consts.MASTER_INIT_POSITION).AddComponent<MasterController>();
			// The animation component is both added and stored on the controller, so the
			// controller holds a direct reference to it.
			master.MasterAnimationController = master.gameObject.AddComponent<ObvadorMasterAnimation>();
			gui.Master = master;
		}

		private static GameObject Character(string name, Spine.Unity.SkeletonDataAsset skeleton, Vector3 position)
		{
			// The player, the master and the stone prefab all come from this method, each with a
			// SkeletonAnimation built from the given data asset.
			var character = new GameObject(name);
			character.transform.position = position;
			character.AddComponent<Spine.Unity.SkeletonAnimation>().skeletonDataAsset = skeleton;
			return character;
		}

		/// <summary>The revive countdown: the label shows 3, 2, 1 a second each, then EndOfAnimation.</summary>
		private static RuntimeAnimatorController Countdown()
		{
			return new RuntimeAnimatorController().AddState("Idle", 0).AddState("Countdown", 3)
				.AddTransition(null, "Play", "Countdown").AddExitTransition("Countdown", "Idle")
				.AddEvent("Countdown", 0, "ChangeLabelText", "3").AddEvent("Countdown", 1, "ChangeLabelText", "2")
				.AddEvent("Countdown", 2, "ChangeLabelText", "1").AddEvent("Countdown", 3, "EndOfAnimation");
		}

		public static void RegisterPrefabs()
		{
			// Each prefab is registered as a function that EngineHost calls, so nothing inside
			// these lambdas is built during registration.
			EngineHost.RegisterPrefab(Consts.STONE_PREFAB, () =>
			{
				// The stone is built by the same Character method as the fighters and starts at
				// the dust default position.
				var stone = Character("Stone", Skeletons.Stone(), Consts.DUST_DEFAULT_POSITION);
				stone.AddComponent<StoneController>();
				stone.AddComponent<ObvadorStoneAnimation>();
				return stone;
			});
			EngineHost.RegisterPrefab("Managers/EffectManager", () =>
			{
				var effects = new GameObject("EffectManager");
				// This builds three groups of three particle objects, such as Dust0 to Dust2,
				// Fireworks0 to Fireworks2 and Confetti0 to Confetti2; all of them exist before
				// EffectManager is added.
				foreach (var group in new[] { "Dust", "Fireworks", "Confetti" })
				{
					var parent = new GameObject(group).transform;
					parent.SetParent(effects.transform, false);
					for (var i = 0; i < 3; i++)
					{
						var particles = new GameObject(group + i, typeof(ParticleSystem), typeof(Renderer));
						particles.transform.SetParent(parent, false);
					}
				}
				effects.AddComponent<EffectManager>();
				return effects;
			});
			// The key is the particles folder and the dust effect joined by a slash, and the
			// material is named after the same effect.
			EngineHost.RegisterAsset(HardcodedStrings.ResourcesFolders.Particles + "/" + HardcodedStrings.Effects.dust, new Material { name = HardcodedStrings.Effects.dust.ToString() });
			EngineHost.RegisterPrefab("Coin", () =>
			{
				var coin = new GameObject("Coin");
				coin.AddComponent<PoolByTime>().LifeTime = 1;
				return coin;
			});

			EngineHost.RegisterPrefab("GameOverPopup", () =>
			{
				// Each popup starts from Popups.Message with its own component type and then gets
				// its extra children.
				var popup = Popups.Message<GameOverPopup>();
				var share = Ui.Button("ShareButton", popup.transform, "Share your score").gameObject.AddComponent<FacebookShareButton>();
				share.GetComponent<Button>().onClick.AddListener(share.OnClick);
				return popup.gameObject;
			});
			EngineHost.RegisterPrefab("RevivePopUpMessage", () =>
			{
				var popup = Popups.Message<RevivePopUpMessage>();
				popup.CountdownLabel = Ui.Label("CountdownLabel", popup.transform);
				popup.PriceLabel = Ui.Label("PriceLabel", popup.transform);
				return popup.gameObject;
			});
			EngineHost.RegisterPrefab("MiniShopPopUpMessage", () =>
			{
				var popup = Popups.Message<MiniShopPopUpMessage>();
				popup.Panel = Ui.Image("Panel", popup.transform);
				popup.SaleBoard = Ui.Image("SaleBoard", popup.transform);
				// Only the sale board's Image component is disabled, not its GameObject.
				popup.SaleBoard.enabled = false;
				popup.NogText = Ui.Label("NogText", popup.transform, "Not enough gold!");
				// The buy item is built by PreFightScene.CoinPack, the same way as the coin packs
				// in the pre-fight scene.
				popup.item = PreFightScene.CoinPack("CoinPack", popup.transform, "BuyButton");
				return popup.gameObject;
			});
		}
	}
}
