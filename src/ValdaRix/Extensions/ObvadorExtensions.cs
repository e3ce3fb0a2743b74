/*
 * Static extension helpers for Unity objects: timed coroutines for shaking and delayed actions,
 * random picks and canvas placement. It also covers event-trigger listeners, alpha and hierarchy
 * helpers, and price text for store purchases. The coroutine helpers run on a MonoBehaviour passed
 * in by the caller, so that behaviour's GameObject must stay active for them to finish.
 * AddToCanvas may create a canvas named by POPUP_CANVAS_NAME, which later calls find and reuse as
 * a fallback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Soomla.Store;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using System.Linq;

namespace ValdaRix.Extensions
{
	public static class ObvadorExtensions
	{
		/// <summary>
		/// AddToCanvas avoids this canvas while any other canvas exists, and uses the name to find
		/// or create it.
		/// </summary>
		private const string POPUP_CANVAS_NAME = "PopUp Canvas";

		#region Extensions
		/// <summary>
		/// Moves the target's local x along a sine wave. Each time the phase passes 2π, one shake
		/// is counted and force is multiplied by decay. With the defaults, a period lasts 2π/55 ≈
		/// 0.11 s and the three shakes swing by 0.4, 0.2 and 0.1.
		/// </summary>
		private static IEnumerator CameraShakeCoroutine(GameObject target, int numberOfShakes = 3, float shakeForce = 0.4f,
			float shakeSpeed = 55f, float decay = 0.5f, float? resetTo = null, Action onComplete = null)
		{
			var hitTime = Time.time;
			var oldX = target.transform.localPosition.x;
			var shakeCounter = numberOfShakes;
			var force = shakeForce;

			while (shakeCounter > 0)
			{
				// Phase in radians since the last cycle started. Time.time is scaled time, so a
				// paused game holds the phase still.
				var timer = (Time.time - hitTime)*shakeSpeed;

				if (Time.timeScale > 0)
				{

					var newX = oldX + Mathf.Sin(timer)*force;

					var newPos = target.transform.localPosition;
					newPos.x = newX;
					target.transform.localPosition = newPos;

				}

				// Restarting hitTime drops any overshoot past 2π, so the next cycle starts again
				// from sin(0) = 0.
				if (timer > 2f*Mathf.PI)
				{
					hitTime = Time.time;

					force *= decay;
					--shakeCounter;
				}
				// WaitForSeconds also uses scaled time and resumes on a frame, so in practice the
				// position updates once per frame.
				yield return new WaitForSeconds(0.01f);
			}

			// resetTo is applied to world x, while the shake and the default restore use local x.
			// For a parented target the two differ.
			if (resetTo != null)
			{
				var newPos = target.transform.position;
				newPos.x = (float)resetTo;
				target.transform.position = newPos;
			}
			else
			{
				var newPos = target.transform.localPosition;
				newPos.x = oldX;
				target.transform.localPosition = newPos;
			}

			if (onComplete != null) onComplete();
		}

		/// <summary>
		/// The coroutine belongs to shakerInitiator. If that object is deactivated or destroyed,
		/// the shake stops where it is, without restoring x or calling onComplete.
		/// </summary>
		public static void Shake(this GameObject target, MonoBehaviour shakerInitiator, int numberOfShakes = 3,
			float shakeForce = 0.4f, float shakeSpeed = 55f, float decay = 0.5f, float? resetTo = null, Action onComplete = null)
		{
			shakerInitiator.StartCoroutine(CameraShakeCoroutine(target, numberOfShakes, shakeForce, shakeSpeed, decay, resetTo, onComplete));
		}

		/// <summary>
		/// Negates the x scale; calling it twice gives back the original scale.
		/// </summary>
		public static void FlipX(this Transform transform)
		{
			var lScale = transform.localScale;
			lScale.x *= -1;
			transform.localScale = lScale;
		}

		/// <summary>
		/// The path is resolved by Resources.Load, so it is relative to a Resources folder and has
		/// no file extension.
		/// </summary>
		public static void SetSpriteFromPath(this Image image, string path)
		{
			var sprite = Resources.Load<Sprite>(path);

			if (sprite == null)
			{
				Debug.LogError("Could not find image in " + path);
				image.sprite = new Sprite();
				return;
			}

			image.sprite = sprite;
		}

		/// <summary>
		/// A null action does nothing. A delay of zero or less runs the action synchronously,
		/// skipping the enabled check and exception logging that the coroutine path has.
		/// </summary>
		public static void WaitAndDo(this MonoBehaviour mono, float seconds, Action action)
		{
			if (action != null)
			{
				if (seconds > 0)
					mono.StartCoroutine(WaitAndDoCoroutine(mono, seconds, action));
				else
					action();
			}
		}

		/// <summary>
		/// WaitForEndOfFrame resumes at the end of the current frame, after rendering, not one full
		/// frame later.
		/// </summary>
		public static void WaitFrameAndDo(this MonoBehaviour mono, Action action)
		{
			if (action != null) mono.StartCoroutine(WaitAndDoCoroutine(mono, null, action));
		}

		/// <summary>
		/// A null seconds value selects the end-of-frame wait. After waiting, the action runs only
		/// if mono still exists and is enabled. Exceptions from the action are logged and not
		/// rethrown.
		/// </summary>
		private static IEnumerator WaitAndDoCoroutine(Behaviour mono, float? seconds, Action action)
		{
			if (seconds != null)
				yield return new WaitForSeconds((float)seconds);
			else
				yield return new WaitForEndOfFrame();

			if (mono && mono.enabled)
			{
				try
				{
					action();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			else Debug.LogWarning("WaitAndDoCoroutine can't be executed because its object was ether disabled or destroyed");
		}

		/// <summary>
		/// Lists and arrays are used as they are. Any other sequence is copied once to an array, so
		/// it is enumerated only once. Range with int bounds excludes the maximum: three items give
		/// an index of 0 to 2, and an empty source gives 0, which fails the count check and returns
		/// default(T).
		/// </summary>
		public static T GetRandomItem<T>(this IEnumerable<T> source)
		{
			var list = source as IList<T> ?? source.ToArray();
			var res = UnityEngine.Random.Range(0, list.Count());
			return list.Count() > res ? list.ElementAt(res) : default(T);
		}

		/// <summary>
		/// The (T) cast throws if the array's elements are not of type T. An empty array returns
		/// default(T).
		/// </summary>
		public static T GetRandomItem<T>(this Array array)
		{
			var res = UnityEngine.Random.Range(0, array.Length);
			return array.Length > res ? (T)array.GetValue(res) : default(T);
		}

		/// <summary>
		/// Adds a gameObject to a canvas created from canvasPrefabToCreate, otherwise to the first found canvas, creating one if none exists
		/// </summary>
		/// <param name="gobject"></param>
		/// <param name="renderMode"></param>
		/// <param name="canvasPrefabToCreate">If specified, the game object is put on a canvas instantiated from this prefab</param>
		public static void AddToCanvas(this GameObject gobject, RenderMode renderMode = RenderMode.ScreenSpaceOverlay,
			string canvasPrefabToCreate = null)
		{
			Canvas canvas;
			// With a prefab name, the canvas comes from the pool. Otherwise the order is: a canvas
			// matching renderMode, then any canvas, then the pop-up canvas an earlier call made, then
			// a new one. The first two skip the pop-up canvas and EditorOnly canvases.
			if (!string.IsNullOrEmpty(canvasPrefabToCreate))
			{
				// Pooled canvases are reused, so an object may be added to a canvas that already
				// holds content.
				canvas = ObjectPooler.Instance.InstantiateOrGetPooledObject(canvasPrefabToCreate).GetComponent<Canvas>();
				if (!canvas.GetComponent<CanvasScaler>())
					Debug.LogWarning("Canvas does not have a 'CanvasScaler' component, is this intentional?");
			}
			else
			{
				var canvases = Object.FindObjectsOfType<Canvas>();
				canvas = canvases.FirstOrDefault(c => c.renderMode == renderMode && c.name != POPUP_CANVAS_NAME && c.tag != "EditorOnly");
				if (!canvas)
					canvas = canvases.FirstOrDefault(c => c.name != POPUP_CANVAS_NAME && c.tag != "EditorOnly");
				if (!canvas)
					canvas = canvases.FirstOrDefault(c => c.name == POPUP_CANVAS_NAME);
				if (!canvas)
				{
					// The GraphicRaycaster lets the new canvas receive pointer clicks.
					canvas = new GameObject(POPUP_CANVAS_NAME, typeof(GraphicRaycaster)).AddComponent<Canvas>();
					var scaler = canvas.gameObject.AddComponent<CanvasScaler>();
					scaler.referenceResolution = new Vector2(1920f, 1080f);
				}
			}

			if (canvas)
			{
				// Stretches the object to fill the canvas: anchors cover 0 to 1, sizeDelta is zero
				// and the pivot is centered. SetParent with false keeps these local values rather
				// than the world position.
				var rectTransform = gobject.GetComponent<RectTransform>();
				if (!rectTransform)
					rectTransform = gobject.AddComponent<RectTransform>();
				rectTransform.SetParent(canvas.transform, false);
				rectTransform.localPosition = Vector3.zero;
				rectTransform.localScale = Vector3.one;
				rectTransform.anchorMin = Vector2.zero;
				rectTransform.anchorMax = Vector2.one;
				rectTransform.pivot = Vector2.one*0.5f;
				rectTransform.sizeDelta = Vector2.zero;
				rectTransform.anchoredPosition = Vector3.zero;
			}
			else
				Debug.LogError("Can't add to canvas, no canvases were found");
		}

		/// <summary>
		/// Each call appends a new entry, even when an entry for that event type already exists, so
		/// both callbacks fire. An EventTrigger is added if the object has none.
		/// </summary>
		public static void AddListener(this GameObject gobject, EventTriggerType eventTriggerType, UnityEngine.Events.UnityAction<BaseEventData> action)
		{
			var trigger = gobject.GetComponent<EventTrigger>();
			if (!trigger)
				trigger = gobject.AddComponent<EventTrigger>();

			var entry = new EventTrigger.Entry { eventID = eventTriggerType };
			entry.callback.AddListener(action);

			if (trigger.triggers == null)
				trigger.triggers = new List<EventTrigger.Entry>();
			trigger.triggers.Add(entry);
		}

		public static void RemoveListener(this GameObject gobject, EventTriggerType eventTriggerType)
		{
			var trigger = gobject.GetComponent<EventTrigger>();
			// Without an EventTrigger there is nothing to remove, so the call does nothing.
			if (trigger)
			{
				if (trigger.triggers != null)
				{
					// AddListener allows several entries for one type, so all of them go.
					trigger.triggers.RemoveAll(d => d.eventID == eventTriggerType);
				}
			}
		}

		public static void AddListener(this MonoBehaviour mono, EventTriggerType eventTriggerType,
			UnityEngine.Events.UnityAction<PointerEventData> action)
		{
			// The `as` cast hands the action null for event data that is not PointerEventData.
			AddListener(mono.gameObject, eventTriggerType, (baseEventData => action(baseEventData as PointerEventData)));
		}

		public static void RemoveListener(this MonoBehaviour mono, EventTriggerType eventTriggerType)
		{
			RemoveListener(mono.gameObject, eventTriggerType);
		}

		public static void AddDragByMouseOrTouchCapability(this MonoBehaviour mono)
		{
			// Writes the pointer's screen-space position straight into transform.position, with no
			// conversion to world space.
			mono.AddListener(EventTriggerType.Drag, (data => mono.transform.position = data.position));
		}

		/// <summary>
		/// Returns a box centered on the camera, sized to the visible width and height plus
		/// padding, with zero depth. For orthographicSize 5 on 1920×1080 with no padding, the size
		/// is 10 × 17.78. The aspect comes from Screen, not from camera.aspect.
		/// </summary>
		public static Bounds OrthographicBounds(this Camera camera, Vector2 padding)
		{
			float screenAspect = (float)Screen.width / (float)Screen.height;
			float cameraHeight = camera.orthographicSize * 2;
			return new Bounds(
				camera.transform.position,
				new Vector3(cameraHeight * screenAspect + padding.x, cameraHeight + padding.y, 0));
		}

		/// <summary>
		/// Color is a struct returned by value, so it is copied, changed and assigned back; the
		/// SetA overloads below work the same way.
		/// </summary>
		public static void SetA(this SpriteRenderer renderer, float a)
		{
			var c = renderer.color;
			c.a = a;
			renderer.color = c;
		}

		public static void SetA(this Image image, float a)
		{
			var c = image.color;
			c.a = a;
			image.color = c;
		}

		public static void SetA(this Text text, float a)
		{
			var c = text.color;
			c.a = a;
			text.color = c;
		}

		/// <summary>
		/// Set the active state of a transform and their children
		/// </summary>
		/// <param name="transform"></param>
		/// <param name="isActive"></param>
		public static void SetActiveRecursive(this Transform transform, bool isActive)
		{
			// Covers children and all deeper descendants, depth first, but not the transform
			// itself.
			for (int i = 0; i < transform.childCount; i++)
			{
				var child = transform.GetChild(i);
				child.gameObject.SetActive(isActive);
				child.SetActiveRecursive(isActive);
			}
		}

		/// <summary>
		/// Get the prettified price tag for each purchase type
		/// </summary>
		/// <param name="purchaseType"></param>
		/// <returns>App store price or the price in virtual currency (the amount followed by the virtual currency name)</returns>
		public static string GetPriceString(this PurchaseType purchaseType)
		{
			if (purchaseType is PurchaseWithMarket)
			{
				var purchaseWithMarket = (PurchaseWithMarket)purchaseType;
				// Retrieve the price in the user's currency
				return !string.IsNullOrEmpty(purchaseWithMarket.MarketItem.MarketPriceAndCurrency)
					? purchaseWithMarket.MarketItem.MarketPriceAndCurrency
					: purchaseWithMarket.MarketItem.Price.ToString("C", CultureInfo.CurrentCulture);
			}

			if (purchaseType is PurchaseWithVirtualItem)
			{
				var purchaseWithVirtualItem = (PurchaseWithVirtualItem)purchaseType;
				// Retrieve the virtual item to retrieve its name
				var itemName = StoreInfo.GetItemByItemId(purchaseWithVirtualItem.TargetItemId).Name;

				// An amount of 1500 for an item named Coin gives "1,500 Coins" under en-US. An
				// amount of zero or less gives an empty string, although the item is still looked
				// up first.
				return purchaseWithVirtualItem.Amount > 0
					? purchaseWithVirtualItem.Amount.ToString("N0") + " " + itemName + "s"
					: string.Empty;
			}

			// Any other purchase type has no price text.
			return string.Empty;
		}

		/// <summary>
		/// Get the prettified price amount for each purchase type
		/// </summary>
		/// <param name="purchaseType"></param>
		/// <returns>The market price or the virtual item price amount</returns>
		public static float GetPriceAmount(this PurchaseType purchaseType)
		{
			// A market purchase gives its price as a float and a virtual-item purchase gives its
			// item amount. Any other type gives 0.
			float amount = 0 ;
			if (purchaseType is PurchaseWithMarket)
			{
				var purchaseWithMarket = (PurchaseWithMarket)purchaseType;
				amount = (float)purchaseWithMarket.MarketItem.Price;
			}

			if (purchaseType is PurchaseWithVirtualItem)
			{
				var purchaseWithVirtualItem = (PurchaseWithVirtualItem)purchaseType;
				amount = purchaseWithVirtualItem.Amount;

			}

			return amount;
		}

		public static Transform GetContainer(this MonoBehaviour mono, string containerName)
		{
			// GameObject.Find only finds active objects, so an inactive container with this name
			// leads to a new root object being created. SetParentContainer calls this with a null
			// receiver.
			var gobject = GameObject.Find(containerName);

			if (!gobject)
				gobject = new GameObject(containerName);

			return gobject.transform;
		}

		public static void SetParentContainer(this Transform transform, string containerName)
		{
			// false keeps the transform's local position, rotation and scale as they are under the
			// new parent.
			transform.SetParent(GetContainer(null, containerName), false);
		}

		public static void ResetLocal(this Transform t)
		{
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}

		/// <summary>
		/// Creates a gameobject child
		/// </summary>
		/// <param name="t"></param>
		/// <param name="name"></param>
		/// <returns></returns>
		public static GameObject CreateChild(this Transform t, string name)
		{
			GameObject go = new GameObject(name);
			// Setting parent keeps the world pose, so ResetLocal then moves the child onto the
			// parent's origin with unit scale.
			go.transform.parent = t;
			go.transform.ResetLocal();
			// The child takes the parent's layer, so layer-based culling and raycasts treat them
			// the same.
			go.gameObject.layer = t.gameObject.layer;
			return go;
		}

		/// <summary>
		/// Get a list of children GameObjects
		/// </summary>
		/// <param name="gobject"></param>
		/// <returns></returns>
		public static List<GameObject> GetChildrenObjects(this GameObject gobject)
		{
			// Only direct children are returned, in sibling order.
			var children = new List<GameObject>();
			for (int i = 0; i < gobject.transform.childCount; i++)
			{
				children.Add(gobject.transform.GetChild(i).gameObject);
			}
			return children;
		}

		/// <summary>
		/// A coroutine the caller must start. Each frame it lerps the scroll position toward
		/// scrollPosition by Time.smoothDeltaTime × scrollSpeed; at speed 10 and 0.016 s, that
		/// closes about 16% of the remaining gap. The horizontal axis takes precedence over the
		/// vertical one.
		/// </summary>
		public static IEnumerator SmoothScrollTo(this ScrollRect scrollRect, float scrollPosition, float scrollSpeed,
			float scrollThreshold)
		{
			float scroll;

			do
			{
				if (scrollRect.horizontal)
					scroll = scrollRect.horizontalNormalizedPosition;
				else if (scrollRect.vertical)
					scroll = scrollRect.verticalNormalizedPosition;
				else
					scroll = scrollPosition = 0;

				if (scrollRect.horizontal)
					scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition,
						scrollPosition, Time.smoothDeltaTime*scrollSpeed);
				else if (scrollRect.vertical)
					scrollRect.verticalNormalizedPosition = Mathf.Lerp(scrollRect.verticalNormalizedPosition,
						scrollPosition, Time.smoothDeltaTime*scrollSpeed);

				yield return new WaitForEndOfFrame();
			} while (Mathf.Abs(scroll - scrollPosition) > scrollThreshold);
		}

		/// <summary>
		/// Stretches the rect over its parent; unlike AddToCanvas, it leaves the pivot and scale
		/// unchanged.
		/// </summary>
		public static void Maximize(this RectTransform rect)
		{
			rect.anchorMin = Vector2.zero;
			rect.anchorMax = Vector2.one;
			rect.sizeDelta = Vector2.zero;
			rect.anchoredPosition = Vector2.zero;
		}
		#endregion
	}
}
