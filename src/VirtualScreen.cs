using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Fits the 2048x1536 virtual screen (1536x2048 in portrait) into the real screen. Between 4:3
	/// and 16:9 the long side stays 2048 and the short side follows the screen; beyond that range
	/// the screen is letterboxed, unless wide screens are supported. The reader holds one for each
	/// orientation; the one set up last is Instance. Its GameObject, whose widget spans the visible
	/// area, is the container that anchors and stretches lay out against.
	/// </summary>
	public class VirtualScreen : MonoBehaviour
	{
		public static VirtualScreen Instance { get; private set; }

		private const float fourToThreeRatio = 4f / 3f;
		private const float sixteenToNineRatio = 16f / 9f;
		private const float longSide = 2048f;
		// Ratios this close to a limit count as that limit.
		private const float tolerance = 0.01f;

		public bool wideScreenActive;
		public bool fixedFourToThree;

		public UIWidget screenWidget;
		public UIRoot rootCalculator;

		public Vector2 realScreenSize = new Vector2(2048f, 1536f);
		public float realScreenRatio = fourToThreeRatio;
		public Vector2 virtualScreenSize = new Vector2(2048f, 1536f);

		// Long side over short side (as the book is held) below 4:3 or above 16:9.
		public bool smallerThanFourToThree;
		public bool biggerThanSixteenToNine;
		public bool isSuperWideScreen;

		void Awake()
		{
			if (Instance == null)
			{
				Instance = this;
			}
			if (screenWidget == null)
			{
				screenWidget = GetComponent<UIWidget>();
			}
		}

		void OnDestroy()
		{
			if (Instance == this)
			{
				Instance = null;
			}
		}

		public void SetupVirtualScreen(bool portrait)
		{
			Instance = this;
			if (screenWidget == null)
			{
				screenWidget = GetComponent<UIWidget>();
			}

			realScreenSize = new Vector2(Screen.width, Screen.height);
			realScreenRatio = realScreenSize.y != 0 ? realScreenSize.x / realScreenSize.y : fourToThreeRatio;

			// Ratio of the long side of the book to its short side, on this screen.
			float bookRatio = portrait ? 1f / realScreenRatio : realScreenRatio;
			smallerThanFourToThree = bookRatio < fourToThreeRatio - tolerance;
			biggerThanSixteenToNine = bookRatio > sixteenToNineRatio + tolerance;
			isSuperWideScreen = biggerThanSixteenToNine;

			float virtualRatio = fixedFourToThree ? fourToThreeRatio : Mathf.Clamp(bookRatio, fourToThreeRatio, sixteenToNineRatio);
			virtualScreenSize = portrait ? new Vector2(longSide / virtualRatio, longSide) : new Vector2(longSide, longSide / virtualRatio);

			Vector2 visible = GetVisibleSize();
			if (screenWidget != null)
			{
				screenWidget.width = Mathf.RoundToInt(visible.x);
				screenWidget.height = Mathf.RoundToInt(visible.y);
			}
			if (rootCalculator != null)
			{
				// The long side, in portrait too: the games' root and the text panel take their
				// height from it there.
				rootCalculator.manualWidth = Mathf.RoundToInt(Mathf.Max(visible.x, visible.y));
				rootCalculator.manualHeight = Mathf.RoundToInt(visible.y);
			}
		}

		/// <summary>
		/// True when the real screen is relatively taller than the virtual one, so bars (or extra
		/// scene) show above and below it.
		/// </summary>
		public bool IsLetterBoxTopBottom()
		{
			return realScreenRatio < VirtualRatio() - 0.0001f;
		}

		/// <summary>
		/// The virtual screen's bottom-left corner on the real screen, 0..1 on each axis. With wide
		/// screens supported the whole screen is used, so it is the origin.
		/// </summary>
		public Vector2 RelativeVirtualScreenPos()
		{
			if (UsesWholeScreen() || realScreenSize.x <= 0 || realScreenSize.y <= 0)
			{
				return Vector2.zero;
			}
			float scale = Mathf.Min(realScreenSize.x / virtualScreenSize.x, realScreenSize.y / virtualScreenSize.y);
			return new Vector2((1f - virtualScreenSize.x * scale / realScreenSize.x) / 2f,
				(1f - virtualScreenSize.y * scale / realScreenSize.y) / 2f);
		}

		/// <summary>
		/// Orthographic size that frames the virtual screen where size 1 frames the real screen's
		/// height: smaller when the virtual screen is letterboxed top and bottom.
		/// </summary>
		public float GetVirtualOrthographicSize()
		{
			if (IsLetterBoxTopBottom())
			{
				return realScreenRatio / VirtualRatio();
			}
			return 1f;
		}

		/// <summary>
		/// Width of the visible screen in UI units.
		/// </summary>
		public float GetScreenWidth()
		{
			return screenWidget != null ? screenWidget.width : GetVisibleSize().x;
		}

		/// <summary>
		/// Height of the visible screen in UI units.
		/// </summary>
		public float GetScreenHeight()
		{
			return screenWidget != null ? screenWidget.height : GetVisibleSize().y;
		}

		private float VirtualRatio()
		{
			return virtualScreenSize.y != 0 ? virtualScreenSize.x / virtualScreenSize.y : 0f;
		}

		private bool UsesWholeScreen()
		{
			return wideScreenActive && !fixedFourToThree;
		}

		/// <summary>
		/// The virtual screen, or with wide screens supported the whole real screen at the virtual
		/// screen's scale.
		/// </summary>
		private Vector2 GetVisibleSize()
		{
			if (!UsesWholeScreen() || realScreenRatio <= 0)
			{
				return virtualScreenSize;
			}
			if (IsLetterBoxTopBottom())
			{
				return new Vector2(virtualScreenSize.x, virtualScreenSize.x / realScreenRatio);
			}
			return new Vector2(virtualScreenSize.y * realScreenRatio, virtualScreenSize.y);
		}
	}
}
