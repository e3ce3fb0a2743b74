// The host: the splash scene (build index 0): the start component, the screen doors and the fight's
// state machine, both kept for the whole run.
using UnityEngine;

namespace Host
{
	public static class SplashScene
	{
		public static void Build()
		{
			new GameObject("AppInstallInformer", typeof(ThisAppInstallInformer));

			var doors = Ui.Canvas("ScreenTransition");
			doors.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera; // bound to each scene's camera; popups go on the scene's overlay canvas
			doors.AddComponent<Animator>().runtimeAnimatorController = Art.Doors();
			doors.AddComponent<ScreenTransitionScript>();

			var stateMachine = new GameObject("StateMachine");
			stateMachine.AddComponent<Animator>().runtimeAnimatorController = Art.Fight();
			stateMachine.AddComponent<AnimatorStateMachineUtil.AnimatorStateMachineUtil>();
			stateMachine.AddComponent<StateMachineStateHandler>();
		}
	}
}
