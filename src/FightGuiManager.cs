/*
 * Drives the fight screen's HUD. On Awake it registers itself with the game manager and subscribes
 * to changes of specials; from Start it polls every 0.02 seconds to show the fight timer and the
 * current stone id. A combo fires only when the optimal-hit counter equals its target; it then
 * resets the counter, sets combo time and runs a draining bar that hides the attack icons until it
 * ends and clears the flag. Attack icons come from the game manager's guided attack list, and
 * losing focus mid-fight pauses the game.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FightGuiManager : MonoBehaviour
{
    public Text GuiTimerText;
    public Text StoneIDLabel;
    public SpecialButton Spec2;
    public SpecialButton Spec3;
    public SpecialButton Spec4;
    public SpecialButton Spec5;
    public Sprite imgAttackPunch, imgAttackKick, imgAttackHead, imgAttackEffectGood, imgAttackEffectBad;
    public Image Img1, Img2, Img3, Img4, Img5, ImgAttackEffect;
    public PunchButton PunchButtonR, PunchButtonL;
    public RectTransform PunchButtonR_RectTransform, PunchButtonL_RectTransform;
    public GameObject ComboBar;
    public Image ComboSliderFill;
    public Animator ComboTextAnimation;
    public Animator NewHighScoreAnimation;
    public Animator CloakEffect;
    public GameObject PreFightSpecialsToHide;
    public Slider StoneHealthBar;
    public Text GoldMultilayerUI;
    public RectTransform TutorialPanel;
    public Animator hitIconAnimator;
    public Button PauseButton;
    public CameraShake PlayCamera;
    public CountdownPanelController CountDownPanelController;
    public BotScript Bot;
    public ParticleSystem PlayerEffect;
    public PlayerLightningEffect LightningEffect;
    public MasterController Master;
    public GameObject Confetti;
    public Transform ScaledCanvas;
    public PausePanel PausePanel;

    protected void Awake()
    {
        GameManager.Instance.FightGui = this;
        // The listener calls UpdateSpecialsButtons on each change of specials, keeping the four
        // buttons current after Start's first refresh.
        ThisObvador.Instance.SpecialsChangedListener.AddListenerWithSender(this, UpdateSpecialsButtons, false);
        if (PunchButtonR)
        {
            PunchButtonR_RectTransform = PunchButtonR.transform as RectTransform;
        }
        if (PunchButtonL)
        {
            PunchButtonL_RectTransform = PunchButtonL.transform as RectTransform;
        }
    }

    public void Start()
    {
        UpdateSpecialsButtons();
        ComboBar.SetActive(false);
        StartSlowUpdateTicks();
    }

    public void UpdateSpecialsButtons()
    {
        // All four buttons refresh together or not at all; if any one's button is destroyed, none
        // is refreshed and a log is written instead.
        if (!Spec2.MyButton.IsDestroyed() && !Spec3.MyButton.IsDestroyed() && !Spec4.MyButton.IsDestroyed() && !Spec5.MyButton.IsDestroyed())
        {
            Spec2.Refresh();
            Spec3.Refresh();
            Spec4.Refresh();
            Spec5.Refresh();
        }
        else
        {
            Debug.Log("SpecialButtons are destroyed.");
        }
    }

    public void UpdateTimer()
    {
        if (GuiTimerText != null)
        {
            GuiTimerText.text = GameManager.Instance.Attributes.Timer.ToString("0.0");
        }
    }

    protected void Update()
    {
    }

    protected void StartSlowUpdateTicks()
    {
        StartCoroutine(SlowUpdate());
    }

    protected IEnumerator SlowUpdate()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.02f);
            // Outside a fight, or once the timer reaches zero, the loop keeps running but leaves
            // both labels as they were.
            if (GameManager.Instance.IsInFight && GameManager.Instance.Attributes.Timer > 0)
            {
                UpdateTimer();
                UpdateStoneID();
            }
        }
    }

    public void UpdateStoneID()
    {
        // The label keeps its last id while there is no stone or the current one is dead.
        if (GameManager.Instance.Stone != null && GameManager.Instance.Stone.CurrentStone != null && !GameManager.Instance.Stone.CurrentStone.IsDead)
        {
            StoneIDLabel.text = GameManager.Instance.Stone.CurrentStone.Id.ToString();
        }
    }

    public void UseCombo()
    {
        Debug.Log("UseCombo!");
        if (GameManager.Instance.Attributes.OptimalHitCounter == Consts.OPTIMALS_TO_FINAL_COMBO)
        {
            GameManager.Instance.Attributes.OptimalHitCounter = 0;
            var duration = Consts.DEFAULT_COMBO_DURATION_SEC;
            if (GameManager.Instance.Attributes.Timer < duration)
            {
                // Clips the combo to the fight time left: with 2.0 seconds left and a longer
                // default, the combo lasts 1.9 seconds and ends before the timer does; at 0.1
                // seconds or less the duration is zero or negative and the bar loop is skipped.
                duration = GameManager.Instance.Attributes.Timer - 0.1f;
            }
            GameManager.Instance.Attributes.IsInComboTime = true;
            StartCoroutine(ComboAnimation(duration));
        }
    }

    private IEnumerator ComboAnimation(float timeOut)
    {
        Debug.Log(".GetObvadorUiGameObject(ObvadorUI.ObvadorUIName.ComboBar TRUE...!");
        ComboBar.SetActive(true);

        Img1.gameObject.SetActive(false);
        Img2.gameObject.SetActive(false);
        Img3.gameObject.SetActive(false);
        Img4.gameObject.SetActive(false);
        Img5.gameObject.SetActive(false);
        ImgAttackEffect.gameObject.SetActive(false);

        var elp = 0.0f;
        while (elp < timeOut)
        {
            elp += Time.deltaTime;

            // Fill drains from full to empty: in a 2-second combo, after 0.5 seconds it shows
            // 0.75.
            ComboSliderFill.fillAmount = (timeOut - elp) / timeOut;

            yield return null;
        }

        // Reset to full so the next combo starts from a full bar.
        ComboSliderFill.fillAmount = 1;

        ComboBar.SetActive(false);

        Img1.gameObject.SetActive(true);
        Img2.gameObject.SetActive(true);
        Img3.gameObject.SetActive(true);
        Img4.gameObject.SetActive(true);
        Img5.gameObject.SetActive(true);
        ImgAttackEffect.gameObject.SetActive(true);

        ComboFinished();
    }

    public void ComboFinished()
    {
        GameManager.Instance.Attributes.IsInComboTime = false;
    }

    public void UpdateButtons()
    {
        // The current first icon is copied to the effect image before Img1 is replaced, so these
        // lines must stay in this order.
        GameManager.Instance.FightGui.ImgAttackEffect.sprite = GameManager.Instance.FightGui.Img1.sprite;
        // CurrentGuidedAttacks must hold at least four entries, each a Punch, Kick or Head value,
        // or these lines throw.
        this.Img1.sprite = GetAttackIcon((AttackType)GameManager.Instance.CurrentGuidedAttacks[0]);
        this.Img2.sprite = GetAttackIcon((AttackType)GameManager.Instance.CurrentGuidedAttacks[1]);
        this.Img3.sprite = GetAttackIcon((AttackType)GameManager.Instance.CurrentGuidedAttacks[2]);
        this.Img4.sprite = GetAttackIcon((AttackType)GameManager.Instance.CurrentGuidedAttacks[3]);
    }

    public Sprite GetAttackIcon(AttackType typ)
    {
        switch (typ)
        {
            case AttackType.Punch:
                return imgAttackPunch;
            case AttackType.Kick:
                return imgAttackKick;
            case AttackType.Head:
                return imgAttackHead;
            default:
                throw new System.ArgumentOutOfRangeException("typ");
        }
    }

    public void OnApplicationFocus(bool focus)
    {
        // Pauses only when focus is lost, no ad is about to show, and the timer is above 0 and
        // below 999.
        if (!focus && !AdsController.isGoingToShowAd && GameManager.Instance.Attributes.Timer < 999f && GameManager.Instance.Attributes.Timer > 0)
        {
            GameManager.Instance.PauseGame(false);
        }
    }
}
