/*
 * Watches the screen orientation every frame and, when it changes, lays the game HUD out for
 * portrait or for one of the two landscape sides by moving, re-anchoring, rotating and resizing
 * bars, quest tiles and the board. It then has the GUI size, camera, warning effect and loading
 * font resize for the new orientation, and raises OrientationChnage. In portrait the board and HUD
 * tweeners are sent to their hidden positions and their panels deactivated. In landscape they are
 * tweened back in only after ShowHUD has set firstMoveHUD. The remaining methods show, hide or
 * fade HUD parts and toggle objective and shop colliders, most of them only in the matching
 * orientation.
 */
using UnityEngine;

public class GameGUIOrientationControl : SingletonMonoBehaviour<GameGUIOrientationControl> {
	/// <summary>
	/// Raised at the end of SetOrientation, after every layout and resize step, so handlers see the
	/// finished layout.
	/// </summary>
	public event OrientationChnageEventHandler OrientationChnage;
	public GUISizeSetup guiSizeControl;
	public GameCameraControl gameCameraControl;
	public Transform mainCameraBar;
	public SizeWarnFX warnFX;
	public Transform timeBar;
	public UIAnchor scoreAncher;
	public Transform scoreBar;
	public Transform pauseBar;
	public UIAnchor coinsAncher;
	public Transform coinsBar;
	public Transform showShopBar;
	public UIAnchor questsAncher;
	public Transform questsBar;
	public Transform[] questBackgrounds;
	public BoxCollider[] questColliders;
	public Transform[] questIcons;
	public Transform[] questCounters;
	public UIAnchor boardAncher;
	public Transform boardBar;
	public Transform boardItemsBar;
	public Transform abilityBar;
	public Transform tabsWindowBar;
	public Transform shareButtonsBar;
	public Transform resultGameButtonsBar;
	public Transform resultGameWindowBar;
	public Transform lastChanseBar;
	public Transform fxEffectBar;
	public Transform collectioBar;
	public Transform hierarchyBar;
	public Transform leaderboardPopupBar;
	public Transform messagePopupBar;
	public PanelControl hudPanelControl;
	public PanelControl boardPanelControl;
	public BRASALIATweeningPosition[] hudParts;
	public BRASALIATweeningPosition boardPart;
	public GameObject[] hudAlphaBars;
	public BoxCollider[] objectivesColliders;
	public BoxCollider[] shopColliders;
	/// <summary>
	/// Tween duration used whenever the board or HUD parts are shown, and when HideHUD hides them.
	/// </summary>
	public float durationTime = 0.4f;
	/// <summary>
	/// Fade time passed to SetVisible by HideHUDToAlpha and ShowHUDFromAlpha.
	/// </summary>
	public float hideTimeForBars = 0.3f;

	/// <summary>
	/// Last orientation laid out. It starts at the enum's default, so the first Update lays out the
	/// HUD unless Screen.orientation equals that default.
	/// </summary>
	private ScreenOrientation currOrient;
	/// <summary>
	/// Set by ShowHUD. Until then, rotating into landscape repositions the bars but does not
	/// activate panels or tween the board and HUD parts in.
	/// </summary>
	private bool firstMoveHUD;

	/// <summary>
	/// Polls instead of using a callback, so a layout runs once per change, on the first frame that
	/// sees it.
	/// </summary>
	void Update () {
		if (Screen.orientation != currOrient) {
			currOrient = Screen.orientation;		
			SetOrientation(currOrient);
		}
	}
	
	/// <summary>
	/// Orientations other than the two portrait and two landscape values change no layout, but the
	/// resize calls and the event at the end still run.
	/// </summary>
	private void SetOrientation(ScreenOrientation orient) {
		if( orient == ScreenOrientation.Portrait || orient == ScreenOrientation.PortraitUpsideDown ) {
			// In portrait the board is always hidden with duration -1 instead of durationTime, and
			// its panels are deactivated. The board anchor, bar and item rotation are left as the
			// last landscape branch set them.
			boardPart.duration = -1;
			boardPart.SetHidePos();
			boardPanelControl.DeactivatePanels();

			// HUD parts are hidden only while some screen is current. With the NULL screen they
			// keep their state.
			if(SingletonMonoBehaviour<BRASALIAScreenManager>.Instance.CurrentScreen!=BRASALIAScreenIDEnum.NULL) {
				foreach(BRASALIATweeningPosition part in hudParts) {
					part.duration = -1;
					part.SetHidePos();
				}
				hudPanelControl.DeactivatePanels();	
			}
			
			// While a message, hierarchy, leaderboard or collection popup is up, the alpha bars
			// are hidden too. Both landscape branches always make them visible again.
			if(SingletonMonoBehaviour<PopupManager>.Instance.IsMessageShowed() || SingletonMonoBehaviour<HUDHierarchy>.Instance.isShowing || SingletonMonoBehaviour<LeaderboardPopup>.Instance.Active || SingletonMonoBehaviour<HUDCollectionControl>.Instance.isShowing) {
				foreach(GameObject go in hudAlphaBars) {
					go.SetVisible(false);
				}
			}

			mainCameraBar.localPosition = Vector3.zero;
			timeBar.localPosition = Vector3.zero;
			scoreAncher.side = UIAnchor.Side.Top;
			scoreBar.localPosition = Vector3.zero;
			pauseBar.localPosition = Vector3.zero;
			coinsAncher.side = UIAnchor.Side.Top;
			coinsBar.localPosition = Vector3.zero;
			showShopBar.localPosition = Vector3.zero;
			questsAncher.side = UIAnchor.Side.Top;
			questsAncher.transform.localEulerAngles = Vector3.zero;
			questsBar.localPosition = Vector3.zero;
			foreach(Transform questBack in questBackgrounds) {
				// Quest colliders are kept 3 units wider and taller than the backgrounds: 97x145
				// tiles get 100x148 colliders.
				questBack.localScale = new Vector3(97,145,1);
			}
			foreach(BoxCollider col in questColliders) {
				col.center = new Vector3(0,0,-5);
				col.size = new Vector3(100,148,1);
			}
			foreach(Transform trIcon in questIcons) {
				trIcon.localPosition = Vector3.zero;
				trIcon.localEulerAngles = Vector3.zero;
			}
			foreach(Transform trCount in questCounters) {
				trCount.localPosition = new Vector3(-2,-44,-30);
				trCount.localEulerAngles = Vector3.zero;
				trCount.GetComponent<UILabel>().pivot = UIWidget.Pivot.Center;
			}

			abilityBar.localPosition = Vector3.zero;
			
			tabsWindowBar.localPosition = Vector3.zero;
			
			shareButtonsBar.localPosition = Vector3.zero;

			resultGameButtonsBar.localPosition = Vector3.zero;

			resultGameWindowBar.localPosition = Vector3.zero;

			lastChanseBar.localPosition = Vector3.zero;
			
			fxEffectBar.localPosition = Vector3.zero;

			collectioBar.localPosition = Vector3.zero;

			hierarchyBar.localPosition = Vector3.zero;

			leaderboardPopupBar.localPosition = Vector3.zero;

			messagePopupBar.localPosition = Vector3.zero;
		}
		else if( orient == ScreenOrientation.LandscapeLeft ) {
			// LandscapeLeft and LandscapeRight use mirrored x offsets for most bars, for example
			// the time bar at -155 here and 155 there, with anchors switched between the right and
			// left sides.
			mainCameraBar.localPosition = new Vector3(1.6f,-0.5f,0);
			timeBar.localPosition = new Vector3(-155,145,0);
			scoreAncher.side = UIAnchor.Side.TopRight;
			scoreBar.localPosition = new Vector3(-320,0,0);
			pauseBar.localPosition = new Vector3(-320,0,0);
			coinsAncher.side = UIAnchor.Side.TopRight;
			coinsBar.localPosition = new Vector3(-320,0,0);
			showShopBar.localPosition = new Vector3(-320,0,0);
			questsAncher.side = UIAnchor.Side.TopRight;
			questsAncher.transform.localEulerAngles = new Vector3(0,0,270);
			// Quests are rotated 270 degrees here and 90 degrees in LandscapeRight, so icons and
			// counters get opposite compensating rotations.
			questsBar.localPosition = new Vector3(484,-3.5f,0);
			foreach(Transform questBack in questBackgrounds) {
				questBack.localScale = new Vector3(97,300,1);
			}
			foreach(BoxCollider col in questColliders) {
				// Backgrounds grow from 145 to 300 tall. The collider centre drops by half the
				// extra height, (300-145)/2 = 77.5, and the size grows to 303, keeping the 3-unit
				// margin.
				col.center = new Vector3(0,-77.5f,-5);
				col.size = new Vector3(100, 303,1);
			}
			foreach(Transform trIcon in questIcons) {
				trIcon.localPosition = new Vector3(20,-175,0);
				trIcon.localEulerAngles = new Vector3(0,0,90);
			}
			foreach(Transform trCount in questCounters) {
				trCount.localPosition = new Vector3(-25,48,-30);
				trCount.localEulerAngles = new Vector3(0,0,90);
				trCount.GetComponent<UILabel>().pivot = UIWidget.Pivot.Right;
			}		
			boardAncher.side = UIAnchor.Side.BottomRight;
			boardAncher.transform.localEulerAngles = Vector3.zero;		
			boardBar.localPosition = new Vector3(-11,11,0);
			boardItemsBar.localEulerAngles = Vector3.zero;
			
			abilityBar.localPosition = new Vector3(-155,0,0);

			tabsWindowBar.localPosition = new Vector3(-155,0,0);
			
			shareButtonsBar.localPosition = new Vector3(-155,0,0);
		
			resultGameButtonsBar.localPosition = new Vector3(-155,0,0);
		
			resultGameWindowBar.localPosition = new Vector3(-155,0,0);
		
			lastChanseBar.localPosition = new Vector3(-155,0,0);

			fxEffectBar.localPosition = new Vector3(-155,0,0);

			collectioBar.localPosition = new Vector3(-123,-65,0);

			hierarchyBar.localPosition = new Vector3(-123,-65,0);

			leaderboardPopupBar.localPosition = new Vector3(-119,-65,0);

			messagePopupBar.localPosition = new Vector3(-119,-65,0);

			foreach(GameObject go in hudAlphaBars) {
				go.SetVisible(true);
			}

			// Bring the HUD and board back only if ShowHUD has already run. Otherwise they stay as
			// they were until ShowHUD is called.
			if(firstMoveHUD) {
				hudPanelControl.ActivatePanels();
				boardPanelControl.ActivatePanels();
				boardPart.duration = durationTime;
				boardPart.SetShowPos();
				foreach(BRASALIATweeningPosition part in hudParts) {
					part.duration = durationTime;
					part.SetShowPos();
				}
			}
		}
		else if( orient == ScreenOrientation.LandscapeRight ) {
			mainCameraBar.localPosition = new Vector3(-1.6f,-0.5f,0);
			timeBar.localPosition = new Vector3(155,145,0);
			scoreAncher.side = UIAnchor.Side.TopLeft;
			scoreBar.localPosition = new Vector3(70,0,0);
			pauseBar.localPosition = new Vector3(-240,0,0);
			coinsAncher.side = UIAnchor.Side.TopLeft;
			coinsBar.localPosition = new Vector3(70,0,0);
			showShopBar.localPosition = new Vector3(-240,0,0);
			questsAncher.side = UIAnchor.Side.TopLeft;
			questsAncher.transform.localEulerAngles = new Vector3(0,0,90);
			questsBar.localPosition = new Vector3(-162,-3.5f,0);
			foreach(Transform questBack in questBackgrounds) {
				questBack.localScale = new Vector3(97,300,1);
			}
			foreach(BoxCollider col in questColliders) {
				col.center = new Vector3(0,-77.5f,-5);
				col.size = new Vector3(100,303,1);
			}
			foreach(Transform trIcon in questIcons) {
				trIcon.localPosition = new Vector3(-20,20,0);
				trIcon.localEulerAngles = new Vector3(0,0,270);
			}
			foreach(Transform trCount in questCounters) {
				trCount.localPosition = new Vector3(25,-203,-30);
				trCount.localEulerAngles = new Vector3(0,0,270);
				trCount.GetComponent<UILabel>().pivot = UIWidget.Pivot.Right;
			}		
			boardAncher.side = UIAnchor.Side.BottomLeft;
			// In LandscapeRight the board anchor and its items are turned 180 degrees, which
			// cancel each other on the items. This is paired with a bar offset of -454 instead of
			// 11.
			boardAncher.transform.localEulerAngles = new Vector3(0,0,180);		
			boardBar.localPosition = new Vector3(-11,-454,0);
			boardItemsBar.localEulerAngles = new Vector3(0,0,180);

			abilityBar.localPosition = new Vector3(155,0,0);
			
			tabsWindowBar.localPosition = new Vector3(155,0,0);
			
			shareButtonsBar.localPosition = new Vector3(155,0,0);

			resultGameButtonsBar.localPosition = new Vector3(155,0,0);
			
			resultGameWindowBar.localPosition = new Vector3(155,0,0);

			lastChanseBar.localPosition = new Vector3(155,0,0);
			
			fxEffectBar.localPosition = new Vector3(155,0,0);

			collectioBar.localPosition = new Vector3(187,-65,0);

			hierarchyBar.localPosition = new Vector3(187,-65,0);

			leaderboardPopupBar.localPosition = new Vector3(191,-65,0);

			messagePopupBar.localPosition = new Vector3(191,-65,0);

			foreach(GameObject go in hudAlphaBars) {
				go.SetVisible(true);
			}
			
			if(firstMoveHUD) {
				hudPanelControl.ActivatePanels();
				boardPanelControl.ActivatePanels();
				boardPart.duration = durationTime;
				boardPart.SetShowPos();
				foreach(BRASALIATweeningPosition part in hudParts) {
					part.duration = durationTime;
					part.SetShowPos();
				}
			}
		}
		// Run after the layout so size, camera and font updates work on the new positions.
		guiSizeControl.UpdateSizeGUI(orient);
		gameCameraControl.UpdateSize(orient);
		warnFX.UpdateWarnFXSize();
		SingletonMonoBehaviour<SizeLoadingFont>.Instance.UpdateFont();
		if(OrientationChnage != null)
			OrientationChnage(this, orient);
	}

	/// <summary>
	/// Shows the HUD parts in every orientation but the board only in landscape, since portrait
	/// keeps the board hidden.
	/// </summary>
	private void ShowHUD() {
		if(currOrient == ScreenOrientation.LandscapeLeft || currOrient == ScreenOrientation.LandscapeRight) {
			boardPanelControl.ActivatePanels();
			boardPart.duration = durationTime;
			boardPart.SetShowPos();
		}
		
		hudPanelControl.ActivatePanels();
		foreach(BRASALIATweeningPosition part in hudParts) {
			part.duration = durationTime;
			part.SetShowPos();
		}
		// Later landscape layouts will also tween the HUD and board in.
		firstMoveHUD = true;
	}

	/// <summary>
	/// Tweens HUD parts out only in portrait. In landscape the HUD stays visible.
	/// </summary>
	private void HideHUD() {
		if(currOrient == ScreenOrientation.Portrait || currOrient == ScreenOrientation.PortraitUpsideDown) {
			foreach(BRASALIATweeningPosition part in hudParts) {
				part.duration = durationTime;
				part.SetHidePos();
			}
		}
	}

	/// <summary>
	/// Only portrait deactivates the HUD panels, matching HideHUD, so a landscape HUD keeps
	/// working.
	/// </summary>
	private void DeactivateHUDPanels() {
		if(currOrient == ScreenOrientation.Portrait || currOrient == ScreenOrientation.PortraitUpsideDown) {
			hudPanelControl.DeactivatePanels();
		}
	}
	
	/// <summary>
	/// Enables both objective and shop colliders. OffAllHUDControls disables the same two sets.
	/// </summary>
	private void OnAllHUDControls() {
		foreach(BoxCollider col in objectivesColliders) {
			col.enabled = true;
		}
		foreach(BoxCollider col in shopColliders) {
			col.enabled = true;
		}
	}

	private void OffAllHUDControls() {
		foreach(BoxCollider col in objectivesColliders) {
			col.enabled = false;
		}
		foreach(BoxCollider col in shopColliders) {
			col.enabled = false;
		}
	}

	/// <summary>
	/// Fades alpha bars out only in portrait. ShowHUDFromAlpha fades them in whatever the
	/// orientation.
	/// </summary>
	public void HideHUDToAlpha() {
		if(currOrient == ScreenOrientation.Portrait || currOrient == ScreenOrientation.PortraitUpsideDown) {
			foreach(GameObject go in hudAlphaBars) {
				go.SetVisible(false, hideTimeForBars);
			}
		}
	}

	public void ShowHUDFromAlpha() {
		foreach(GameObject go in hudAlphaBars) {
			go.SetVisible(true, hideTimeForBars);
		}
	}
}
