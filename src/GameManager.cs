/*
 * Runs one stone-breaking fight and the app start-up around it, as a singleton that survives scene
 * loads. Initialize starts login, creates the store and wires the state machine to the scene's
 * Animator. StartGame spawns the stone and defers player setup through WaitForPlayer until the
 * Player property is set. HitStone builds a hit model, the player's hit animation calls back into
 * HandleStoneGetHit, and that either breaks the stone, stuns the player or returns to Fight.
 * Update runs the timer and raises TimeOver, which leads to HandleTimeOver's paid revive and then
 * to HandleGameOver's gold and high-score payout. Steps hand over through StateMachineTriggers,
 * and per-fight values live in Attributes and Stone.
 */
using UnityEngine;
using System.Collections;
using ValdaRix;
using ValdaRix.Singletons;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;
using System;
using Facebook.MiniJSON;
using Facebook.Unity;
using Newtonsoft.Json;
using ValdaRix.Extensions;

/// <summary>
/// Reached through Instance and kept across scene loads. Most fight methods dereference Attributes,
/// FightGui, Stone, StateMachine and Player without null checks, so they work only while a fight
/// scene has set these up.
/// </summary>
public class GameManager : CodeGeneratedSingleton
{
    // Editor bound fields
    public LevelAttributes Attributes;
    public ObvadorVirtualStore Store;
    public FightGuiManager FightGui;
    public ObvadorStateMachine StateMachine;
    public StoreManager StoreManager;
    public bool CanHit;

    /// <summary>
    /// Counts started games. SetupCrosspromotion advances it on each StartGame, and
    /// ShowCrossPromotionOrAdIfInCycle resets it to 0 once it equals CrossPromotionStartCycle.
    /// </summary>
    private int crossPromotionCounter;
    
    /// <summary>
    /// Actions deferred by WaitForPlayer while no player is set; the Player setter drains this
    /// list.
    /// </summary>
    private List<Action> PlayerWaitingList = new List<Action>();


    /// <summary>
    /// Out of 100. With 34, draws 0 through 33 show the cross promotion popup and draws 34 through
    /// 99 show an interstitial.
    /// </summary>
    public int CrossPromotionsChancePercent = 34;
    /// <summary>
    /// Number of StartGame calls in one cycle before a popup or ad can appear.
    /// </summary>
    public int CrossPromotionStartCycle = 3;

    private BackEndConnectionController backEndConnection;
    public ScreenTransitionScript TransitionScript { get; set; }

    /// <summary>
    /// Does nothing until the counter equals the start cycle. With the default 3, three StartGame
    /// calls move the counter to 1, 2 and 3, so a call after the third game shows something and
    /// sets the counter to 0. The next StartGame raises it to 1 again.
    /// </summary>
    public void ShowCrossPromotionOrAdIfInCycle()
    {
        if (crossPromotionCounter == CrossPromotionStartCycle)
        {
            // The int overload of Range excludes its upper bound, so chance is 0 to 99.
            int chance = UnityEngine.Random.Range(0, 100);

            if (chance < CrossPromotionsChancePercent)
            {
                BTSCrossPromotionPopUp.ShowOtherGames(true);
            }
            else if (chance >= CrossPromotionsChancePercent)
            {
                AdsMgr.Instance.ShowInterstitial();
            }

            crossPromotionCounter = 0;
        }
    }

    /// <summary>
    /// Created lazily on first access and reused after that.
    /// </summary>
    public BackEndConnectionController BackEndConnection
    {
        get
        {
            if (backEndConnection == null){
                backEndConnection = new BackEndConnectionController();
            }

            return backEndConnection;
        }
    }

    private AdsController ads;
    /// <summary>
    /// Created lazily on first access and reused after that, like BackEndConnection.
    /// </summary>
    public AdsController Ads
    {
        get
        {
            if (ads == null)
            {
                ads = new AdsController();
            }

            return ads;
        }
    }


    /// <summary>
    /// The latest hit built by HitStone. HandleStoneGetHit reads it when the hit animation lands,
    /// so a newer hit replaces it before an older one is applied.
    /// </summary>
    private FightSingleHitModel currentHitModel;

    private PlayerController _player;
    public StoneController Stone;
    public MasterController Master;
    private TouchManager touchManager;

    public PlayerController Player
    {
        get
        { 
            return _player;
        }
        set
        {
            // Setting the player runs and clears every action queued by WaitForPlayer. Setting
            // null clears them without running them.
            _player = value;
            if (value != null)
            {
                foreach (var action in PlayerWaitingList)
                {
                    action();
                }
            }
            // _player is assigned before the loop, so any WaitForPlayer call inside a running
            // action runs at once instead of adding to the list being enumerated.
            PlayerWaitingList.Clear();
            Debug.Log("List Clear");
        }
    }

    /// <summary>
    /// Attack indices 0 to 2 waiting to be used as guided attacks. Both getters refill it with 20
    /// random entries whenever it is null or empty.
    /// </summary>
    private Queue<int> _currentGuidedAttack;

    /// <summary>
    /// Unity message sent after a scene loads. Loading any scene except build index 3 drops the
    /// player reference, which also discards pending WaitForPlayer actions.
    /// </summary>
    public void OnLevelWasLoaded(int level)
    {
        if (level != 3)
        {
            Player = null;
        }
    }

    public bool IsInFight
    {
        get
        {
            // Update uses this to decide whether the timer runs. Without a state machine it is
            // always false.
            return StateMachine != null && 
                StateMachine.GetCurrentMachineTrigger != StateMachineTriggers.InitFight && 
                StateMachine.GetCurrentMachineTrigger != StateMachineTriggers.StopGame && 
                StateMachine.GetCurrentMachineTrigger != StateMachineTriggers.TimeOver && 
                StateMachine.GetCurrentMachineTrigger != StateMachineTriggers.Dead;
        }
    }

    public static GameManager Instance { get { return UnitySingleton.GetSynchronousCodeGeneratedInstance<GameManager>(); } }

    protected override bool DontDestroySingleton { get { return true; } }

    /// <summary>
    /// Returns a copied array of the queue, refilling it first when empty, so callers cannot change
    /// the queue through the result.
    /// </summary>
    public int[] CurrentGuidedAttacks
    {
        get
        {
            if(_currentGuidedAttack == null || _currentGuidedAttack.Count == 0)
            {
                PopulateCurrGuidedAttack();
            }
            return _currentGuidedAttack.ToArray();
        }
        set
        {
            _currentGuidedAttack = new Queue<int>();
        }
    }

    /// <summary>
    /// Replaces the queue with 20 values from Range(0, 3), each 0, 1 or 2, which
    /// CurrentGuidedAttack casts to AttackType.
    /// </summary>
    void PopulateCurrGuidedAttack()
    {
        _currentGuidedAttack = new Queue<int>();
        for(int i=0; i<20; i++)
        {
            int rand = UnityEngine.Random.Range(0, 3);
            _currentGuidedAttack.Enqueue(rand);
        }
    }

    /// <summary>
    /// The getter peeks without removing, so repeated reads give the same attack until
    /// FlipNextAttack dequeues it. The setter appends to the tail instead of replacing the head,
    /// then refreshes the buttons.
    /// </summary>
    public AttackType CurrentGuidedAttack
    {
        get
        {
            if(_currentGuidedAttack == null || _currentGuidedAttack.Count == 0)
            {
                PopulateCurrGuidedAttack();
            }

            return (AttackType)_currentGuidedAttack.Peek();
        }
        set
        {
            _currentGuidedAttack.Enqueue((int)value);
            FightGui.UpdateButtons();
        }
    }
    /// <summary>
    /// Moves on to the next guided attack. The queue must hold at least one entry, since
    /// Queue.Dequeue throws InvalidOperationException when empty.
    /// </summary>
    public void FlipNextAttack()
    {
        _currentGuidedAttack.Dequeue();
        FightGui.UpdateButtons();
    }
    /// <summary>
    /// Called by the singleton base after registration. Initialize runs after the base setup, once
    /// per registered instance.
    /// </summary>
    protected override void InitAfterRegisteringAsSingleInstance()
    {
        base.InitAfterRegisteringAsSingleInstance();
        Initialize();
    }

    /// <summary>
    /// The after-login action that loads the main menu scene is assigned before LoginSocialNetwork
    /// starts sign-in. The game-data callback is registered after the store and state machine
    /// exist.
    /// </summary>
    private void Initialize()
    {
        BackEndConnectionController.ActionAfterBackEndLogin = () =>
        {
            Debug.Log("BackEndConnectionController.ActionAfterBackEndLogin: Loading Main Menu");
            Application.LoadLevel(HardcodedStrings.Scenes.SceneMain.ToString());
        };

        // Single touch outside fights. StartingFight turns multitouch on and HandleGameOver turns
        // it off again.
        Input.multiTouchEnabled = false;

        LoginSocialNetwork(BackEndConnectionController.PlatformLoginCallback);

        // Initializing virtual store object and singletons
        Store = new ObvadorVirtualStore();
        StoreManager = StoreManager.Instance;
        touchManager = TouchManager.Instance;

        // Initializing the game state machine
        StateMachine = GetStateMachine();

        // Will be called when the logged in user data is available
        ThisObvador.Instance.DoWhenGotGameData(this, (ThisGameDataModel model) =>
        {
            // Runs once the logged-in user's game data exists. It may first show the Facebook
            // login prompt, then checks the friend-invite reward.
            isFacebook3DayLoginCheck();
            Debug.LogWarning("Current use ID: " + ThisObvador.Instance.LoggedInUser._id);
            ThisObvador.Instance.LoggedInUser.UserData.Character.CheckForFriendInviteReward();
        }, true);

        AdsMgr mgr = AdsMgr.Instance;
    }
    /// <summary>
    /// Registers the callback with DoAfterLogin before SignIn is called, then calls StartAppsFlyer
    /// on BackEndConnection, which creates that controller on first use.
    /// </summary>
    public void LoginSocialNetwork(Action<bool> onLoginFinishedAction)
    {
        SocialManager.Instance.DoAfterLogin(onLoginFinishedAction);

        Debug.Log("GameManager: SocialManager.Instance.SignIn();");
        SocialManager.Instance.SignIn();

        BackEndConnection.StartAppsFlyer();
    }

    /// <summary>
    /// Counts a session only when more than 5 minutes passed since LastLoginDate, and only a
    /// counted session moves that date to now. A start 3 minutes after the date is ignored and
    /// leaves it unchanged; one 10 minutes after counts. A non-Facebook user sees the prompt on the
    /// fourth counted session, and the flag keeps it from showing again.
    /// </summary>
    private void isFacebook3DayLoginCheck()
    {
        if (!ThisObvador.Instance.LoggedInUser.UserData.Character.SessionInfo.isAlreadyShownFacebook3LoginMessage)
        {

            TimeSpan timeDiff = DateTime.Now.Subtract(ThisObvador.Instance.LoggedInUser.UserData.Character.SessionInfo.LastLoginDate);

            if (timeDiff.TotalMinutes > 5)
            {
                ThisObvador.Instance.LoggedInUser.UserData.Character.SessionInfo.LastLoginDate = System.DateTime.Now;
                ThisObvador.Instance.LoggedInUser.UserData.Character.SessionInfo.SessionCount++;

                if (!ThisObvador.Instance.LoggedInUser.UserData.Character.isFacebookUser && ThisObvador.Instance.LoggedInUser.UserData.Character.SessionInfo.SessionCount > 3)
                {
                    ObvadorPopUpMessage.Show("Enjoying the game? Please consider logging in with Facebook for a special prize!", delegate
                    {
                        ScreenHistoryManager.LoadLevel(HardcodedStrings.Scenes.SceneFacebookInvites.ToString(), false, true);
                    }, (UnityAction)null);

                    ThisObvador.Instance.LoggedInUser.UserData.Character.SessionInfo.isAlreadyShownFacebook3LoginMessage = true;
                }
            } 
        }
    }

    /// <summary>
    /// Raw JSON read by SendRedeemToServer. While it is null or empty, HandleFriendInvites does
    /// nothing.
    /// </summary>
    public static string conversionData = null;

    /// <summary>
    /// Redeems only when user data exists and the recommend reward has not been received yet, then
    /// re-checks the friend-invite reward.
    /// </summary>
    public static void HandleFriendInvites()
    {
        var userData = ThisObvador.Instance.LoggedInUser.UserData;

        if (userData != null && !userData.Character.isAlreadyRecommendToFriendReceived)
        {
            if (!string.IsNullOrEmpty(conversionData))
            {
                SendRedeemToServer();
                ThisObvador.Instance.LoggedInUser.UserData.Character.CheckForFriendInviteReward();
            }
        }
    }

    /// <summary>
    /// Parses conversionData into a Hashtable. It redeems only when the af_sub1 key holds a
    /// non-empty value, which is used as the recommending friend's user id.
    /// </summary>
    private static void SendRedeemToServer()
    {
        var dictionary = JsonConvert.DeserializeObject<Hashtable>(conversionData);

        if (dictionary != null)
        {
            // We care only about our recommendations
            string srcUserIdFromRecommendingFriend = string.Empty;

            if (dictionary.Contains("af_sub1"))
            {
                srcUserIdFromRecommendingFriend = dictionary["af_sub1"].ToString();
            }

            if (!string.IsNullOrEmpty(srcUserIdFromRecommendingFriend))
            {
                Debug.Log(string.Format("Redeeming Invite: {0}", srcUserIdFromRecommendingFriend));

                ThisObvador.Instance.RedeemFriendOnInvite(srcUserIdFromRecommendingFriend);
            }
        }
    }

    /// <summary>
    /// Wires a new ObvadorStateMachine to the Animator of a StateMachineStateHandler found in the
    /// loaded scenes. Without one it returns null, which keeps IsInFight false.
    /// </summary>
    private ObvadorStateMachine GetStateMachine()
    {
        StateMachineStateHandler stateMachineStateHandler = FindObjectOfType<StateMachineStateHandler>();
        ObvadorStateMachine tempStateMachine = new ObvadorStateMachine();
        if (stateMachineStateHandler != null)
        {
            tempStateMachine.StateMachineAnimator = stateMachineStateHandler.Animator;

            return tempStateMachine;
        }

        Debug.LogWarning("No ObvadorStateMachine found");

        return null;
    }

    /// <summary>
    /// Resets the timer, the optimal-hit counter and the skip counter. It then spawns the stone
    /// prefab, starting from the first stone in the data. Player positioning, StartingFight and
    /// enabling hits wait until a player exists.
    /// </summary>
    public void StartGame()
    {
        SetupCrosspromotion();
        
        // IsInFight is false while the trigger is InitFight, so Update does not run the timer
        // before the first hit moves the machine to Fight.
        StateMachine.SetTrigger(StateMachineTriggers.InitFight);

        ThisObvador.Instance.ReportEvent("StartGame", null);
        Attributes.Timer = Consts.DEFAULT_TIMER;
        Attributes.OptimalHitCounter = 0;
        GameObject stone = (GameObject)Instantiate(Resources.Load(Consts.STONE_PREFAB));
        Stone = stone.GetComponent<StoneController>();
        Stone.StoneAnimationController = stone.GetComponent<ObvadorStoneAnimation>();
        Stone.CurrentStone = ThisObvador.Instance.Data.Stones.GetFirstStone();
        Attributes.skipStonesCounter = 0;

        // Runs now if a player is set, otherwise when the Player setter next gets a non-null
        // value.
        WaitForPlayer(() =>
        {
            Player.transform.position = Consts.PLAYER_INIT_POSITION;
            StartingFight();
            CanHitSwitch(true);
        });
    }
    /// <summary>
    /// Steps the counter 1, 2, and so on up to CrossPromotionStartCycle, then back to 1. A counter
    /// left at 0 by a shown popup also restarts at 1.
    /// </summary>
    private void SetupCrosspromotion()
    {
        if (crossPromotionCounter < CrossPromotionStartCycle)
        {
            crossPromotionCounter++;
        }
        else
        {
            crossPromotionCounter = 1;
        }
    }

    private void WaitForPlayer(System.Action doWithPlayer)
    {
        if (Player != null)
        {
            doWithPlayer();
        }
        else
        {
            PlayerWaitingList.Add(doWithPlayer);
        }
    }

    /// <summary>
    /// Needs Player set. It clears the per-fight flags, so the first hit of this fight fades the
    /// pre-fight specials and plays the gong, and new high-score fireworks can show again.
    /// </summary>
    private void StartingFight()
    {
        PrintStatusMessages();

        Input.multiTouchEnabled = true;
        isAlreadyShowedFireworks = false;
        Attributes.isFightInitiated = false;
        FightGui.Master.LoopTalking = false;
        Player.EquipAndMovePlayer();
        FightGui.UpdateButtons();
        FightGui.UpdateStoneID();
        EffectManager.ChangeSmokeColor(Stone.currentSmokeColor);
    }

    private void PrintStatusMessages()
    {
        Debug.Log("TransitionScript: " + TransitionScript);
        Debug.Log("Attributes: " + Attributes);
        Debug.Log("Store: " + Store);
        Debug.Log("FightGui: " + FightGui);
        Debug.Log("StateMachine: " + StateMachine);
        Debug.Log("StateMachine.StateMachineAnimator: " + StateMachine.StateMachineAnimator);
        Debug.Log("SotreManager: " + StoreManager);
        Debug.Log(BackEndConnectionController.CheckForInternet());
    }

    /// <summary>
    /// Sender and button stored by SpecialHitStoneSpecial for StopSpecialHit to unlock. Both are
    /// set to null after the unlock.
    /// </summary>
    MonoBehaviour specialSender;
    SpecialButton SpecialHitStone_ButtonToTurnOn;
    /// <summary>
    /// Locks Spec4, sets HitStone and adds SPECIAL_HIT_TIME to the timer. When the super-hit
    /// animation reports back, the bot is enabled and StopSpecialHit is scheduled after
    /// SPECIAL_HIT_TIME through WaitAndDo. If no hit has started the fight yet, this also marks it
    /// started and fades the pre-fight specials.
    /// </summary>
    public void SpecialHitStoneSpecial(MonoBehaviour sender, SpecialButton buttonToTurnOn)
    {
        specialSender = sender;
        SpecialHitStone_ButtonToTurnOn = buttonToTurnOn; // this value (probably) will be updated during next call for this function
        FightGui.Spec4.Refresh();
        FightGui.Spec4.MyButton.interactable = false;
        StateMachine.SetTrigger(StateMachineTriggers.HitStone);
        FightGui.Spec4.Lock(this);
        Attributes.Timer += Consts.SPECIAL_HIT_TIME;

        if (!Attributes.isFightInitiated)
        {
            Attributes.isFightInitiated = true;
            AnimateFade(FightGui.PreFightSpecialsToHide, 0.7f, false);
        }

        Player.AnimateSuperHit(() =>
        {
            FightGui.Bot.enabled = true;
            Instance.Attributes.isSpecialAlreadyRunning = false;
            this.WaitAndDo(Consts.SPECIAL_HIT_TIME, () =>
            {
                StopSpecialHit();
            });
        });
    }

    /// <summary>
    /// Also called from HandleTimeOver when no special may be running. The unlock step needs a
    /// player, a saved button and a sender that is still enabled. Disabling the bot, unlocking
    /// Spec4 and EnableNewHit run on every call.
    /// </summary>
    private void StopSpecialHit()
    {
        FightGui.Bot.enabled = false;
        FightGui.Spec4.Unlock(this);
        if (Player != null && specialSender != null && specialSender.enabled && SpecialHitStone_ButtonToTurnOn != null)
        {
            SpecialHitStone_ButtonToTurnOn.Unlock(specialSender);

            ChangeFightButtonsState(true);

            // During slow motion Spec4 stays non-interactable and is not refreshed.
            if (!Attributes.isSlowMotion)
            {
                FightGui.Spec4.MyButton.interactable = true;
                FightGui.Spec4.Refresh();
            }

            SpecialHitStone_ButtonToTurnOn = null;
            specialSender = null;
        }

        PunchButton.EnableNewHit();
    }
    /// <summary>
    /// Left punch button size saved on the first hide; every later show restores both buttons to
    /// it.
    /// </summary>
    Vector2? oldSize = null;
    /// <summary>
    /// Hides the punch buttons by zeroing their sizeDelta, not by deactivating them, so they stay
    /// active while invisible.
    /// </summary>
    public void ChangeFightButtonsState(bool isVisible)
    {
        if (!oldSize.HasValue && !isVisible)
        {
            oldSize = FightGui.PunchButtonL_RectTransform.sizeDelta;
        }

        if (isVisible)
        {
            FightGui.PunchButtonL_RectTransform.sizeDelta = oldSize.Value;
            FightGui.PunchButtonR_RectTransform.sizeDelta = oldSize.Value;
        }
        else
        {
            FightGui.PunchButtonL_RectTransform.sizeDelta = Vector2.zero;
            FightGui.PunchButtonR_RectTransform.sizeDelta = Vector2.zero;
        }
    }

    /// <summary>
    /// Receives a string sent from the Android plugin and shows it in a popup.
    /// </summary>
    public void NativeCodeMessageHandler(string dataReceived)
    {
        Debug.Log("Received data from Android plugin: " + dataReceived);
        ObvadorPopUpMessage.Show("Mail! " + dataReceived);
    }

    /// <summary>
    /// Only combo time or a power bar of exactly 100 gives a base hit of 1. Any other value gives a
    /// worst hit of 0, which stays 0 after the bonus. For example, a bar of 100 with a total bonus
    /// of 0.25 gives hitTime 1.25.
    /// </summary>
    public void HitStone(float powerBarDistance, AttackType attackType)
    {
        float hitTime = 0;

        if (Attributes.IsInComboTime)
        {
            hitTime = 1;
        }
        else
        {
            hitTime = powerBarDistance == 100f ? 1 : 0;
        }
        bool isWorst = hitTime == 0;


        hitTime *= 1f + ThisObvador.Instance.LoggedInUser.UserData.Character.getTotalBonus();

        // Counts optimal hits in a row outside combo. A worst hit or a combo-time hit resets it to
        // 0, and UseCombo fires when the streak equals OPTIMALS_TO_FINAL_COMBO.
        if (hitTime > 0 && !Attributes.IsInComboTime)
        {
            Attributes.OptimalHitCounter++;
        }
        else
        {
            Attributes.OptimalHitCounter = 0;
        }
        currentHitModel = new FightSingleHitModel(Guid.NewGuid(), hitTime, false, isWorst, attackType);
        // A non-fatal good hit keeps hitting enabled. A worst hit disables it until
        // HandleStoneGetHit handles the stun. A good hit that would kill the stone keeps hitting
        // enabled and sets HitStone.
        if (!isWorst && !Stone.CurrentStone.IsDeadAfterDamage(hitTime))
        {
            CanHitSwitch(true);
        }
        else if (isWorst)
        {
            CanHitSwitch(false);
        }
        else
        {
            CanHitSwitch(true); //Hotfix for no superhit right-side press over the last "spark".
            StateMachine.SetTrigger(StateMachineTriggers.HitStone);
        }

        // HitStoneEffect is passed as the animation callback; through HandleStoneGetHit it applies
        // the damage for currentHitModel.
        Player.AnimateHit(currentHitModel, HitStoneEffect);
        if (Attributes.OptimalHitCounter == Consts.OPTIMALS_TO_FINAL_COMBO)
        {
            UseCombo();
        }

        // The first hit of a fight marks it started, fades the pre-fight specials, plays the gong
        // and moves the state machine to Fight.
        if (!Attributes.isFightInitiated)
        {
            Attributes.isFightInitiated = true;

            AnimateFade(FightGui.PreFightSpecialsToHide, 0.7f, false);
            AudioManager.PlayEffect(HardcodedStrings.GongSound);
            GameManager.Instance.StateMachine.SetTrigger(StateMachineTriggers.Fight);
        }
    }
    /// <summary>
    /// Set by every AnimateFade call and never cleared in this class, so Update starts the
    /// pre-fight fade at most once for the life of this instance.
    /// </summary>
    bool isSpecialsHidden = false;

    public void AnimateFade(GameObject go, float seconds, bool IsFadeIn)
    {
        isSpecialsHidden = true;
        StartCoroutine(FadeAnimationCoroutine(go, seconds, IsFadeIn));
    }

    /// <summary>
    /// Collects child Image and Text components once, then each frame sets their alpha to
    /// elapsed/sec for a fade in or (sec-elapsed)/sec for a fade out. With sec 0.7 and 0.1 s
    /// frames, a fade out gives about 0.857, then 0.714, and so on. At the end the object is
    /// activated for a fade in and deactivated for a fade out.
    /// </summary>
    IEnumerator FadeAnimationCoroutine(GameObject go, float sec, bool IsFadeIn)
    {
        var elp = 0f;

        Image[] images = go.GetComponentsInChildren<Image>();
        Text[] texts = go.GetComponentsInChildren<Text>();

        while (elp < sec)
        {
            elp += Time.deltaTime;

            float change;
            if (IsFadeIn)
            {
                change = elp / sec;
            }
            else
            {
                change = (sec - elp) / sec;
            }

            foreach (var image in images)
            {
                image.SetA(change);
            }
            foreach (var text in texts)
            {
                text.SetA(change);
            }

            yield return null;
        }

        go.SetActive(IsFadeIn);
    }

    private void HitStoneEffect()
    {
        AudioManager.PlayEffect(HardcodedStrings.HitSound);
        EffectManager.PlayEffect(HardcodedStrings.Effects.dust, Stone.DustPosition);
        Instance.HandleStoneGetHit();
    }

    /// <summary>
    /// During a fight the timer drops by deltaTime times CurrentTimeFactor, so TakeBreak's factor
    /// of 0 freezes it. Checking the current trigger against TimeOver and GameOver keeps TimeOver
    /// from being set again every frame after the timer runs out.
    /// </summary>
    protected void Update()
    {
        if (IsInFight && Attributes != null)
        {
            if (!isSpecialsHidden)
            {
                AnimateFade(FightGui.PreFightSpecialsToHide, 0.7f, false);
            }

            Attributes.Timer -= Time.deltaTime * Attributes.CurrentTimeFactor;

            // Handle time over
            if (Attributes.Timer <= 0 &&
                !StateMachine.GetCurrentMachineTrigger.Equals(StateMachineTriggers.TimeOver) &&
                !StateMachine.GetCurrentMachineTrigger.Equals(StateMachineTriggers.GameOver))
            {
                FightGui.PunchButtonL.SetCanHit(false);
                FightGui.PunchButtonR.SetCanHit(false);

                if (StateMachine != null)
                {
                    StateMachine.SetTrigger(StateMachineTriggers.TimeOver);
                }
            }
        }
    }

    /// <summary>
    /// Locks specials 2 to 5, hides pause, credits the gold and resolves the high score before
    /// showing the game-over popup.
    /// </summary>
    public void HandleGameOver()
    {
        FightGui.Spec2.Lock(this);
        FightGui.Spec3.Lock(this);
        FightGui.Spec4.Lock(this);
        FightGui.Spec5.Lock(this);

        ThisObvador.Instance.ReportEvent("ReachedScore", Attributes.CurrentHighScore.ToString());

        FightGui.PauseButton.gameObject.SetActive(false);

        int tempGold = Attributes.CurrentGold;

        // Each multiplier step above 1 adds half the running total, floored. For example, 100 gold
        // with factor 3 gives 100+50=150, then 150+75=225. A factor of 1 or less leaves the gold
        // unchanged.
        for (int i = 1; i < Attributes.CurrentGoldMultiplierFactor; i++)
        {
            tempGold += (int)Math.Floor(tempGold * 0.5);
        }

        ThisObvador.Instance.LoggedInUser.UserData.Character.Resources.Gold += tempGold;

        // The high score, its unlock and the leaderboard post happen only when this run beats the
        // stored score.
        if (ThisObvador.Instance.LoggedInUser.UserData.Character.HighScore < Attributes.CurrentHighScore)
        {
            ThisObvador.Instance.LoggedInUser.UserData.Character.HighScore = Attributes.CurrentHighScore;

            ObvadorVirtualStoreItem highScoreItemUnlocked = ThisObvador.Instance.LoggedInUser.UserData.Character.UnlockHighScoreItem(UnlockType.HighScore);

            if (highScoreItemUnlocked != null)
            {
                Debug.Log("UNLOCKED " + highScoreItemUnlocked.Id);
                ThisObvador.Instance.TriggerEvent("Unlocked_" + highScoreItemUnlocked.Id);
                ThisObvador.Instance.TriggerEvent("HighScore_" + Attributes.CurrentHighScore);
                ObvadorUnlockPopUp.Show(highScoreItemUnlocked.Name, highScoreItemUnlocked.Description, highScoreItemUnlocked.Image, null);
            }
            else
            {
                ObvadorPopUpMessage.Show("Congratulations!\n\nYou've reached a new High Score: " + Attributes.CurrentHighScore + "!");
                ThisObvador.Instance.TriggerEvent("HighScore_" + Attributes.CurrentHighScore);

                if (GameManager.Instance.FightGui != null)
                {
                    GameManager.Instance.FightGui.Confetti.SetActive(true);
                }
            }

            // Posted on both branches, whether or not an item was unlocked.
            Leaderboard.PostScore(Attributes.CurrentHighScore);

            BackButton backButton = GameObject.FindObjectOfType<BackButton>();
            if (backButton != null)
            {
                backButton.gameObject.SetActive(false);
            }
        }

        //we set multitouch in the GameManager.StartingFight method, and we need to undo it when returning to main menu
        Input.multiTouchEnabled = false;




        AudioManager.PlayEffect(HardcodedStrings.VictorySound);
        GameOverPopup.Show(Attributes.CurrentHighScore, tempGold);

        if (ThisObvador.Instance.LoggedInUser.UserData.Character.InFightTutorial)
        {
            ThisObvador.Instance.LoggedInUser.UserData.Character.InFightTutorial = false;
        }
    }
    /// <summary>
    /// Applies currentHitModel once per hit id; another call for the same hit only sets Fight.
    /// After the damage, the stone dies, or the player is stunned after a worst hit outside combo,
    /// or Fight is set after DEFAULT_STATE_TRANSITION_DELAY.
    /// </summary>
    public void HandleStoneGetHit()
    {
        if(currentHitModel == null)
        {
            return;
        }
        if (lastHandledHitId == currentHitModel.HitId)
        {
            StateMachine.SetTrigger(StateMachineTriggers.Fight);
            return;
        }
        lastHandledHitId = currentHitModel.HitId;
        Stone.CurrentStone.GetHit(currentHitModel);
        Stone.UpdateStoneGraphics();

        if (Stone.CurrentStone.IsDead)
        {
            HandleKillStone();
        }
        else if (currentHitModel.IsWorst && !Attributes.IsInComboTime)
        {
            CanHitSwitch(false);
            Player.StunPlayer();
            StateMachine.SetTrigger(StateMachineTriggers.PlayerStunned);
        }
        else
        {
            this.WaitAndDo(Consts.DEFAULT_STATE_TRANSITION_DELAY,  () =>
            {
                StateMachine.SetTrigger(StateMachineTriggers.Fight);
            });
        }
        
      
    }


    /// <summary>
    /// Starts as Guid.Empty. HitStone gives each hit Guid.NewGuid, so the first real hit does not
    /// match it.
    /// </summary>
    private Guid lastHandledHitId; 
    private bool isAlreadyShowedFireworks;
    /// <summary>
    /// True while a broken stone's break animation plays. Kills reported during that time are
    /// counted as extra hits instead of starting a second break.
    /// </summary>
    public bool iskillStoneHandling;
    private int numOfExtraHits = 0;

    /// <summary>
    /// The score becomes the dead stone's Id, and the stone's gold and time bonus are added.
    /// Range(5, 15) launches 5 to 14 coins. Fireworks play at most once per fight, when the score
    /// first passes the stored high score. After the break animation, the next stone is set, the
    /// extra hits are applied and the flag is cleared.
    /// </summary>
    public void HandleKillStone()
    {
        if(iskillStoneHandling == false)
        {
            iskillStoneHandling = true;

            FightGui.PlayCamera.Shake();

            Attributes.CurrentHighScore = Stone.CurrentStone.Id;
            Attributes.CurrentGold += Stone.CurrentStone.Gold;
            CoinLauncher.LaunchCoins(UnityEngine.Random.Range(5, 15), null);

            if (ThisObvador.Instance.LoggedInUser.UserData.Character.HighScore < Attributes.CurrentHighScore && !isAlreadyShowedFireworks)
            {
                isAlreadyShowedFireworks = true;
                EffectManager.PlayFireworks();
                AudioManager.PlayEffect(HardcodedStrings.VictorySound);
                FightGui.NewHighScoreAnimation.SetTrigger("HighScore");
            }

            Attributes.Timer += Stone.CurrentStone.TimeBonus;

            System.Action tempAction = () =>
            {
                HandleSwitchStone();
                HandleExtraHits();
                iskillStoneHandling = false;
            };
            Stone.StoneAnimationController.Animate(new ObvadorSingleAnimation(Stone.CurrentStone.BreakAnimation, 0, tempAction), false);
        }
        else
        {
            numOfExtraHits++;
        }
    }

    /// <summary>
    /// This is a small hack the role of which is to 
    /// take care of the events that happen
    /// concurrently during the launching of the new stone.
    /// </summary>
    private void HandleExtraHits()
    {
        // For example, two kill calls during a break animation reduce the new stone's
        // CurrentStrenght by 2.
        Stone.CurrentStone.CurrentStrenght -= numOfExtraHits;
        numOfExtraHits = 0;
    }

    /// <summary>
    /// Advances to the next stone, redraws it and returns the state machine to Fight.
    /// </summary>
    public void HandleSwitchStone()
    {
        Stone.SetNextStone();

        // By default we run the fight animations.
        Stone.UpdateStoneGraphics();

        StateMachine.SetTrigger(StateMachineTriggers.Fight);
    }

    #region Player
    public void PlayerGotToStartPoint()
    {
        Player.AnimateIdle();
    }

    /// <summary>
    /// Sets a time factor of 0, as left by TakeBreak, back to 1 and keeps any other value. Revive
    /// eligibility is fixed here from whether the user is in the fight tutorial at fight start.
    /// </summary>
    public void HandleStartFight()
    {
        Attributes.CurrentTimeFactor = Attributes.CurrentTimeFactor == 0 ? 1 : Attributes.CurrentTimeFactor;
        Instance.WaitForPlayer(() =>
        {
            Player.AnimateIdle();
        });
        FinishedTutorial = !ThisObvador.Instance.LoggedInUser.UserData.Character.InFightTutorial;
        shouldReviveFlag = !ThisObvador.Instance.LoggedInUser.UserData.Character.InFightTutorial;
        CanHitSwitch(true);
    }


    /// <summary>
    /// Keeps PunchButton.HitEnabler, CanHit and both punch buttons in step, then redraws the stone,
    /// so Stone must already be set.
    /// </summary>
    public void CanHitSwitch(bool canHit)
    {
        PunchButton.HitEnabler = canHit;
        CanHit = canHit;
        if (FightGui != null)
        {
            FightGui.PunchButtonR.SetCanHit(canHit);
            FightGui.PunchButtonL.SetCanHit(canHit);
        }
        Stone.UpdateStoneGraphics();
    }
    #endregion Player

    /// <summary>
    /// Logs an error and drops the callback when no transition script is assigned.
    /// </summary>
    public void CloseDoors(Action actionAfterTransition = null)
    {
        if (TransitionScript != null)
        {
            TransitionScript.CloseDoors(actionAfterTransition);
        }
        else
        {
            Debug.LogError("transitionScript is NULLS");
        }
    }

    /// <summary>
    /// Freezes the timer through a factor of 0 and blocks both punch buttons. HandleStartFight
    /// restores the factor to 1.
    /// </summary>
    public void TakeBreak()
    {
        Attributes.CurrentTimeFactor = 0;
        FightGui.PunchButtonR.SetCanHit(false);
        FightGui.PunchButtonL.SetCanHit(false);
        Player.AnimateDance();
    }

    public void UseCombo()
    {
        AudioManager.PlayEffect(HardcodedStrings.PrirovelIntro);
        FightGui.ComboTextAnimation.SetTrigger("Combo");
        FightGui.UseCombo();
    }

    public void ExitFight()
    {
        StateMachine.SetTrigger(StateMachineTriggers.StopGame);
    }

    /// <summary>
    /// Does nothing while any popup message is open, while the bot is active, or outside the Fight,
    /// InitFight and HitStone animator states. A quit pause freezes time until either popup button
    /// restores the saved time scale. OK leaves the fight only if more than 0.5 s remain.
    /// </summary>
    public void PauseGame(bool isQuitPause)
    {
        // Checking a pop up message isn't up already
        if (FindObjectOfType<ObvadorPopUpMessage>() != null)
        {
            return;
        }

        AnimatorStateInfo animationState = StateMachine.StateMachineAnimator.GetCurrentAnimatorStateInfo(0);

        if (FightGui.Bot.isActiveAndEnabled == false && (animationState.IsName("Fight") || animationState.IsName("InitFight") || animationState.IsName("HitStone")))
        {
            float savedTimeScale = Time.timeScale;
            
            if (isQuitPause)
            {
                Time.timeScale = 0;
                ObvadorPopUpMessage.Show("Are you sure you want to quit?", () =>
                {
                    Time.timeScale = savedTimeScale;

                    if (Attributes.Timer > 0.5f)
                    {
                        HandleFinishFight();
                        ScreenHistoryManager.Back();
                    }
                    

                }, "OK", () => { Time.timeScale = savedTimeScale; });
            }
            else // restart pause
            {
                FightGui.PausePanel.gameObject.SetActive(true);
            }
        }
    }

    private void HandleFinishFight()
    {
        FightGui.Bot.enabled = false;
    }

    /// <summary>
    /// Destroy(this) removes only this component, and then the scene at build index 0 is loaded.
    /// </summary>
    public void RestartApp()
    {
        Destroy(this);
        Application.LoadLevel(0);
    }

    /// <summary>
    /// Swaps the Spec2 icon to the active sprite, compared by sprite name. The first animation
    /// callback raises the gold multiplier by 1. The second unlocks the button and shows the punch
    /// buttons only if the sender still exists and is enabled.
    /// </summary>
    public void SpecialAnimateGoldMult(MonoBehaviour sender, SpecialButton buttonToTurnOn)
    {
           
        if (FightGui.Spec2.MyButton.image.sprite.name != "SpecialIconGoldMultActive")
        {
            var myImage = Resources.Load<Sprite>("Gui/SpecialIconGoldMultActive");
            FightGui.Spec2.MyButton.image.sprite = myImage;
        }

        FightGui.Master.AnimateSpecialGoldMultiplier(() =>
        {
            Attributes.CurrentGoldMultiplierFactor++;
            Attributes.UpdateGoldMultUI();
        }, () =>
        { 
            if (sender != null && sender.enabled)
            {
                buttonToTurnOn.Unlock(sender);
                ChangeFightButtonsState(true);
                Instance.Attributes.isSpecialAlreadyRunning = false;
            }
        });
    }

    /// <summary>
    /// Charges the current price, then sets the next price to 2^reviveCount times REVIVE_PRICE
    /// before raising the count. With reviveCount 0, the next price is REVIVE_PRICE; after that it
    /// is twice REVIVE_PRICE. reviveCount is static, so it carries over between fights.
    /// </summary>
    public void HandleRevived()
    {
        ThisObvador.Instance.LoggedInUser.UserData.Character.Resources.Gold -= Attributes.RevivePriceTimes;
        
        // Logging revive to facebook
        FacebookHelper.LogEventToFacebook("Revive", Attributes.RevivePriceTimes);

        Attributes.RevivePriceTimes = (float)Math.Pow(2, LevelAttributes.reviveCount) * Consts.REVIVE_PRICE;
        LevelAttributes.reviveCount++;
        Attributes.Timer = Consts.REVIVE_TIME;
        FightGui.UpdateTimer();
        FightGui.CountDownPanelController.PlayCountdown(() =>
        {
            StateMachine.SetTrigger(StateMachineTriggers.Fight);
        });

    }

    /// <summary>
    /// A revive is offered only when the user is out of the tutorial and both flags from
    /// HandleStartFight are set. Enough gold triggers Revived. Otherwise the mini shop opens and
    /// triggers Revived only if the purchase brings enough gold, and Dead if not. The else path
    /// ends the fight at once and clears shouldReviveFlag.
    /// </summary>
    public void HandleTimeOver()
    {
        StopSpecialHit();
        Player.AnimateDead();
        if (!ThisObvador.Instance.LoggedInUser.UserData.Character.InFightTutorial && FinishedTutorial && shouldReviveFlag)
        {
            BackEndConnectionController.CheckForInternet(() =>
            {
                RevivePopUpMessage.Show("TIME'S UP!", "Revive", ThisObvador.Instance.LoggedInUser.UserData.Character.Resources.Gold, delegate
                {
                    if (ThisObvador.Instance.LoggedInUser.UserData.Character.Resources.IsGotEnoughResource(Attributes.RevivePriceTimes))
                    {
                        StateMachine.SetTrigger(StateMachineTriggers.Revived);
                    }
                    else
                    {
                        BackEndConnectionController.CheckForInternet(() =>
                        {
                            OpenMiniShop(() => { StateMachine.SetTrigger(StateMachineTriggers.Revived); }, NoGoldForRevive);
                        }, true, true);
                    }
                }, NoGoldForRevive);
            }, true, true);
        }
        else // basically, if we are in tutorial (or no extra revives) we simply have the gameover action...
        {
            NoGoldForRevive();
            FinishedTutorial = true;
            shouldReviveFlag = false;
        }
    }

    private void NoGoldForRevive()
    {
        Debug.Log("Dead");
        StateMachine.SetTrigger(StateMachineTriggers.Dead);
    }

    /// <summary>
    /// After the gold pack popup closes, checks the gold again against the current revive price and
    /// runs exactly one of the two actions.
    /// </summary>
    private static void OpenMiniShop(Action enoughGold, Action noGoldForRevive)
    {
        MiniShopPopUpMessage.Show(VirtualItemId.gold_pack_1, delegate
        {
            if (ThisObvador.Instance.LoggedInUser.UserData.Character.Resources.IsGotEnoughResource(Instance.Attributes.RevivePriceTimes))
            {
                enoughGold();
            }
            else
            {
                noGoldForRevive();
            }
        }, false);
    }

    /// <summary>
    /// Both are set by HandleStartFight from the tutorial flag, and both must be true for
    /// HandleTimeOver to offer a revive.
    /// </summary>
    private bool FinishedTutorial = false;
    private bool shouldReviveFlag = false;
}
