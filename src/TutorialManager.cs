/*
 * Runs the fight tutorial's panel sequence, but only when the logged-in user's character is in the
 * fight tutorial. Start gathers this object's child panels and shows the first one. Each later
 * ShowNextPanel, reached through Skip or through DoubleTouch when both static press flags are set,
 * hides the current panel, shows that step's combo text, hits the stone, and shows the next panel.
 * Once the index passes the last panel, the tutorial-finished event is triggered.
 */
using ValdaRix.Extensions;
using UnityEngine;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
    public GameObject backgroung;
    /// <summary>
    /// Set and cleared by TutorialHeadAttackButton instances; being static, the flags are shared by
    /// every TutorialManager.
    /// </summary>
    public static bool leftPressed = false;
    public static bool rightPressed = false;

    private Text comboText;

    private System.Collections.Generic.List<GameObject> TutorialPanels=new System.Collections.Generic.List<GameObject>();
    private string[] tutorialTexts;
    /// <summary>
    /// -1 means no panel is shown yet, so the first ShowNextPanel only activates panel 0 and plays
    /// no animation.
    /// </summary>
    int currentIndex = -1;

    void Start()
    {
        if (ThisObvador.Instance.LoggedInUser.UserData.Character.InFightTutorial)
        {
            backgroung.SetActive(true);
            
            comboText = GameManager.Instance.FightGui.ComboTextAnimation.gameObject
                .transform.GetComponentInChildren<Text>();

            GameManager.Instance.FightGui.PreFightSpecialsToHide.SetActive(false);
            
            this.tutorialTexts = new[] { "Kick!", "Paunch!", "Headbutt!" };
            this.InitPanels();
            this.ShowNextPanel();
        }
    }

    private void InitPanels()
    {
        // Panel order follows child order in the hierarchy. Leaving panel i reads tutorialTexts[i],
        // so there must be no more children than the three texts.
        var children = this.gameObject.transform.GetChildren().ToArray();
        foreach (var child in children)
        {
            GameObject panel = child.gameObject;
            this.TutorialPanels.Add(panel);
        }
    }

    private void TutorialEnded()
    {
        ThisObvador.Instance.TriggerEvent(Events.Event_Tutorial_Fight_Finished);
    }

    public void ShowNextPanel()
    {
        if (currentIndex >= 0)
        {
            TutorialPanels[currentIndex].SetActive(false);

            // Runs before currentIndex++, so the text and the stone hit belong to the step being
            // left.
            this.PlayNextComboAnimation();
        }

        currentIndex++;
        if (currentIndex < this.TutorialPanels.Count)
        {
            TutorialPanels[currentIndex].SetActive(true);
        }
        else
        {
            TutorialEnded();
        }
    }

    private void PlayNextComboAnimation()
    {

        this.comboText.text = tutorialTexts[currentIndex];
        GameManager.Instance.FightGui.ComboTextAnimation.SetTrigger("Combo");

        switch (currentIndex)
        {
            case 0:
                GameManager.Instance.HitStone(100, AttackType.Punch);
                break;
            case 1:
                GameManager.Instance.HitStone(100, AttackType.Punch);
                break;
            case 2:
                GameManager.Instance.HitStone(100, AttackType.Head);
                break;
        }

        // Only when leaving the third panel (index 2) is the text replaced with "Combo!!!", after
        // WaitAndDo's delay of 2.
        if (currentIndex > 1)
        {
            this.WaitAndDo(2, () =>
            {
                this.comboText.text = "Combo!!!";
            });
        }
    }

    public void Skip()
    {
        this.ShowNextPanel();
    }

    public void DoubleTouch()
    {
        if (leftPressed && rightPressed)
        {
            this.ShowNextPanel();
        }
    }
}
