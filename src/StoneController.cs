/*
 * Holds the current stone and keeps the visuals in step with it. UpdateStoneGraphics sets the
 * state animation, health bar, smoke color and stone id display from CurrentStone. SetNextStone
 * advances and counts stones toward a break, and SpecialSkipStones jumps ahead behind the master's
 * skip animation.
 */
using UnityEngine;

public class StoneController : MonoBehaviour
{
	public StoneModel CurrentStone;
	public ObvadorStoneAnimation StoneAnimationController;
    public Vector3 DustPosition = Consts.DUST_DEFAULT_POSITION;

    public int ChainCount;	
	private string lastStoneName;

    /// <summary>
    /// Indexed by Skin - 1: Skin 1 to 6 pick these entries in order, with Skin 2 and 3 both grey.
    /// Any other Skin makes currentSmokeColor throw IndexOutOfRangeException.
    /// </summary>
    private readonly Color[] colors = new Color[] {
        new Color(110f / 255f, 58f / 255f, 18f / 255f, 255f / 255f),
        Color.grey,
        Color.grey,
        new Color(200f/255f, 216f/255f, 219f/255f, 255f/255f),
        new Color(210f / 255f, 117f / 255f, 14f / 255f, 255f / 255f),
        new Color(106f / 255f, 126f / 255f, 150f / 255f, 255f / 255f)
    };
    public Color currentSmokeColor { get { return colors[CurrentStone.Skin - 1]; }}

	public void UpdateStoneGraphics()
	{
        if(CurrentStone == null)
		    return; 

		string newStoneName = CurrentStone.GetImageName + CurrentStone.StateAnimation;		
		// The default animation restarts only when the image name or the state animation changes,
		// so repeated calls keep the running loop.
		if(newStoneName != lastStoneName)
		{
		    if(StoneAnimationController != null)
		    {
                // set default state animations
                StoneAnimationController.Animate(CurrentStone.StateAnimation, true);
            }
		}
		lastStoneName = newStoneName;

        if(GameManager.Instance.FightGui.StoneHealthBar != null)
		{
            GameManager.Instance.FightGui.StoneHealthBar.value = CurrentStone.CurrentStrenght / CurrentStone.Strength;
        }
        else
        {
            Debug.LogWarning("healthBar is null");
        }

       EffectManager.ChangeSmokeColor(currentSmokeColor);
       GameManager.Instance.FightGui.UpdateStoneID(); 
	}

	public bool SetNextStone()
	{
        // GetNextStone is given the current id, so CurrentStone must already be set or this
        // throws.
        CurrentStone = ThisObvador.Instance.Data.Stones.GetNextStone(CurrentStone.Id);
        return ChainCheckForTakeBreak();
	}

	private bool ChainCheckForTakeBreak()
	{
		ChainCount++;
		// When the count reaches STONES_TO_TAKEBREAK it restarts at 0 and returns true. With a
		// value of 5, the fifth and tenth calls return true.
		if(ChainCount == Consts.STONES_TO_TAKEBREAK){
			ChainCount = 0;	
			return true;
		}
		return false;
    }

    public void SpecialSkipStones(MonoBehaviour sender, SpecialButton buttonToTurnOn, bool IsOn)
	{
        GameManager.Instance.FightGui.Master.AnimateSpecialStoneSkip(()=>{
             
			// Skips ahead only when IsOn: stone 7 with SKIP_STONES_AMOUNT 3 gives 10. With IsOn
			// false the id is unchanged and no break animation plays.
			int nextStoneId = CurrentStone.Id + (Consts.SKIP_STONES_AMOUNT * (IsOn ? 1: 0));
			if(IsOn)
			{
				// The new stone is loaded and drawn only after its break animation finishes.
				StoneAnimationController.Animate(new ObvadorSingleAnimation(CurrentStone.BreakAnimation, 
				                                 actionAfterAnimation: ()=>{
					CurrentStone = ThisObvador.Instance.Data.Stones.GetStoneById(nextStoneId);
					UpdateStoneGraphics();
					Debug.Log("SET stone: " + CurrentStone.Id);
				}), false);
			}
			
		}, ()=>{
            // The special button, the fight buttons and the special flag are restored only if the
            // sender still exists and is enabled.
            if (sender != null && sender.enabled)
            {
                buttonToTurnOn.Unlock(sender);
                GameManager.Instance.ChangeFightButtonsState(true);
                GameManager.Instance.Attributes.isSpecialAlreadyRunning = false;
            }
		});
	}
}
