/*
 * Lays out and restyles the buttons of an NGUI unlock popup and store panel from hard-coded
 * tables. Awake builds two tables indexed [mode, submode], each mapping a GameObject name to a
 * "yPos" string and an "enabled" flag, and loads the button texts from Settings. Start activates
 * the panel, looks up the scene objects by path and collects the movable ones into uiElements.
 * positionButtons picks a table cell and moves or toggles each collected element listed in it. It
 * then lets PlayerPrefs flags and the mode override single elements, paints one button orange,
 * fills the price labels and calls UnlockUI on the same GameObject, so it needs both Awake and
 * Start to have run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreButtonsUI : MonoBehaviour {

	/// <summary>
	/// Start switches this panel on before any lookups, because GameObject.Find only returns active
	/// objects, so objects beneath an inactive panel could not be found.
	/// </summary>
	public GameObject unlockPanel;

	/// <summary>
	/// Every reference from here through moneyBtnIconSprite is overwritten in FindUIElements by
	/// GameObject.Find, which yields null when no active object matches, so values set in the
	/// Inspector do not survive Start.
	/// </summary>
	public GameObject levelTitle;
	public GameObject levelLabel;
	public GameObject storeTitle;
	public GameObject strawberriesLabel;
	public GameObject notEnoughStrawberriesSprite;
	public GameObject unlockWithStrawberriesButton;
	public GameObject strawberriesRibbon;
	public GameObject unlockWithVideoButton;
	public GameObject freeRibbon;
	public GameObject strawberriesWithVideoButton;
	public GameObject unlockWithMoneyButton;
	public GameObject moneyRibbon;
	public GameObject priceLabel;
	public GameObject laterFreeLevelunlockSprite;
	public GameObject laterFreeStrawberriesSprite;
	public GameObject restorePurchase;
	public GameObject removeAds;
	public GameObject adsPriceLabel;
	public GameObject coinsLabel;
	public GameObject moneyBtnIconSprite;

	/// <summary>
	/// Start replaces this with a new empty list.
	/// </summary>
	public List<GameObject> mainButtons;

  [HideInInspector]
  private int currentMode;

  /// <summary>
  /// Label objects under the buttons, looked up by path in FindUIElements; of these, only
  /// unlockAllButtonLabel is rewritten later by positionButtons, which switches its text by mode.
  /// </summary>
  private GameObject unlockAllButtonLabel;
  private GameObject removeAdsButtonLabel;
  private GameObject unlockWithVideoButtonLabel;
  private GameObject unlockWithStrawberriesButtonLabel;
  private GameObject getFreeStrawberriesButtonLabel;
  private GameObject unlockWithVideoDisabledButtonLabel;
  private GameObject unlockWithStrawberriesDisabledButtonLabel;
  private GameObject getFreeStrawberriesDisabledButtonLabel;

  /// <summary>
  /// Texts read from Settings in Awake; FindUIElements copies three of them into button labels, and
  /// positionButtons chooses between the unlock-all and remove-ads texts for the money button.
  /// </summary>
  private string unlockAllButtonLabel_text;
  private string removeAdsButtonLabel_text;
  private string unlockWithVideoButtonLabel_text;
  private string unlockWithStrawberriesButtonLabel_text;
  private string getFreeStrawberriesButtonLabel_text;

  /// <summary>
  /// Store table, 2 modes by 2 submodes, used when positionButtons gets isStore true with any mode
  /// but 3.
  /// </summary>
  public Dictionary<string, Dictionary<string, string>> [,] buttonsLayoutStore;
  /// <summary>
  /// Popup table, 5 modes by 4 submodes; mode 3 reads it even in the store. Each cell maps an
  /// element name to a settings dictionary holding "yPos" and "enabled" as strings.
  /// </summary>
  public Dictionary<string, Dictionary<string, string>> [,] buttonsLayout;
  /// <summary>
  /// Elements that the layout loop and SetOrangeButton walk through; FindUIElements appends every
  /// button, ribbon, Restore-purchase and Remove-ads object that it finds.
  /// </summary>
  public List<GameObject> uiElements;

	/// <summary>
	/// Tables and texts are built here so they exist before Start writes the texts into labels and
	/// before any positionButtons call indexes the tables.
	/// </summary>
	void Awake() {
		InitButtonsLayout ();
		GetButtonsLabels ();
	}

	void Start() {
		// The panel must be active before FindUIElements runs, since GameObject.Find skips
		// inactive objects and their children.
		if(unlockPanel) {
			NGUITools.SetActive(unlockPanel, true);
		}

		mainButtons = new List<GameObject>();

		FindUIElements ();
	}

	/// <summary>
	/// Applies the layout for a mode and submode. Example: positionButtons(4, 2, true) keeps mode 4
	/// after the first clamp, switches to the store table, then narrows mode to 1 and submode to 1,
	/// so buttonsLayoutStore[1,1] is used and HighlightMiddleButton receives mode 1. With isStore
	/// false the same call reads buttonsLayout[4,1], because mode 4 limits submode to 0..1.
	/// </summary>
	public void positionButtons(int mode, int submode, bool isStore=false) {
				// Keeps mode within the popup table's first dimension of 5: -2 becomes 0 and 7
				// becomes 4.
				mode = Mathf.Clamp(mode, 0, 4);

				Dictionary<string, Dictionary<string, string>> [,] layout = buttonsLayout;
				// Mode 3 stays on the popup table even in the store, since the store table only
				// has modes 0 and 1.
				if(isStore && mode!=3) {
						layout = buttonsLayoutStore;
						// The store table is 2 x 2, so both indexes are limited to 0..1 here; the
						// switch below then leaves them as they are.
						mode = Mathf.Clamp(mode, 0, 1);
						submode = Mathf.Clamp(submode, 0, 1);
				}

				// Submode range per mode: mode 0 may use all four columns, modes 1, 2 and 4 only
				// the first two, and mode 3 falls to the default and always uses column 0. For
				// example, mode 3 with submode 2 reads buttonsLayout[3,0].
				switch(mode) {
				case 0:
						submode = Mathf.Clamp(submode, 0, 3);
						break;
				case 1:
						submode = Mathf.Clamp(submode, 0, 1);
						break;
				case 2:
						submode = Mathf.Clamp(submode, 0, 1);
						break;
				case 4:
						submode = Mathf.Clamp(submode, 0, 1);
						break;
				default:
						submode = 0;
						break;
				}

				// Logs the indexes actually used after all clamping.
				Debug.LogWarning("> mode = "+mode+", submode = "+submode);

				// Only non-null elements whose name is a key in the chosen cell are touched;
				// anything else keeps its current position and active state. The lookup uses the
				// GameObject name, so scene names must match the table keys exactly.
				foreach(GameObject t in uiElements) {

					if((t!=null) && (layout[mode, submode].ContainsKey(t.name))) {

						Dictionary<string, string> settings = layout[mode, submode][t.name];

						// Only the exact string "true" shows an element; any other value hides it.
						// yPos is applied only to shown elements, so a hidden element keeps
						// whatever position it had before.
						if(settings["enabled"]=="true") {
							t.transform.SetLocalPositionY(float.Parse(settings["yPos"]));
							t.SetActive(true);
						} else {
							t.SetActive(false);
						}
					}

				}

				// The steps below come after the table loop on purpose: each one can override the
				// active state or position that the table has just set.
				if(restorePurchase) {

						// A missing adsRemoved key counts as false.
						bool adsRemoved = false;
						if(PlayerPrefs.HasKey("adsRemoved")) {
								adsRemoved = PlayerPrefs.GetInt("adsRemoved").ToBool();
						}

						// Restore-purchase and Remove-ads share a yPos in every cell, so
						// Restore-purchase moves to X 20 when Remove-ads is hidden below (mode 3,
						// or adsRemoved set) and to X -85 when both can share the row.
						restorePurchase.transform.SetLocalPositionX((mode==3 || adsRemoved) ? 20:-85);

						// Without the restoredPurchases key the table's enabled flag stands; with
						// it, a stored true hides the button.
						if(PlayerPrefs.HasKey("restoredPurchases")) {
								restorePurchase.SetActive(!PlayerPrefs.GetInt("restoredPurchases").ToBool());
						}

				}


				if(removeAds) {

						// Same pattern for Remove-ads with the adsRemoved flag; mode 3 then hides
						// it regardless of the flag, because this check runs second.
						if(PlayerPrefs.HasKey("adsRemoved")) {
							removeAds.SetActive(!PlayerPrefs.GetInt("adsRemoved").ToBool());

						}

						if(mode==3) {
							removeAds.SetActive(false);
						}

				}

				// Mode 3 turns the money button into the remove-ads offer by switching both its
				// icon and its label text; every other mode shows the unlock-all version.
				if(moneyBtnIconSprite) {
						moneyBtnIconSprite.GetComponent<UISprite>().spriteName = (mode!=3) ? "icon-dog":"icon-remove-ads";
				}

        if(unlockAllButtonLabel) {
            unlockAllButtonLabel.GetComponent<UILabel>().text = (mode!=3) ? unlockAllButtonLabel_text:removeAdsButtonLabel_text;
        }

        // A stored disableUnlockAllButton flag decides the money button and its ribbon in every
        // mode, overriding the table; without the key the table decides.
        if(PlayerPrefs.HasKey("disableUnlockAllButton")) {
            if(unlockWithMoneyButton) {
                unlockWithMoneyButton.SetActive( !PlayerPrefs.GetInt("disableUnlockAllButton").ToBool() );
            }
            if(moneyRibbon) {
                moneyRibbon.SetActive( !PlayerPrefs.GetInt("disableUnlockAllButton").ToBool() );
            }
        }

        // Popup mode 2 submode 0 hides the money button and ribbon even if the flag above showed
        // them. In the store, mode 2 has already been narrowed to 1, so this case does not apply
        // there.
        if(mode==2 && submode==0) {
            if(unlockWithMoneyButton) {
                unlockWithMoneyButton.SetActive(false);
            }
            if(moneyRibbon) {
                moneyRibbon.SetActive(false);
            }
        }

        // Highlighting runs after all visibility changes because SetOrangeButton finds bars
        // through GameObject.Find, which misses inactive objects.
        HighlightMiddleButton(mode, submode, isStore);

        // Same price rules as SetPriceLabels. In mode 3 the money price label shows
        // removeAdsPrice, but only when unlockAllPrice is also stored; with only removeAdsPrice
        // saved, priceLabel keeps its previous text.
        if(priceLabel) {
            if(PlayerPrefs.HasKey("unlockAllPrice")) {
                if(mode!=3) {
                    priceLabel.GetComponent<UILabel>().text = PlayerPrefs.GetString("unlockAllPrice");
                } else {
                    if(PlayerPrefs.HasKey("removeAdsPrice")) {
                        priceLabel.GetComponent<UILabel>().text = PlayerPrefs.GetString("removeAdsPrice");
                    }
                }
            }
        }

        if(adsPriceLabel) {
            if(PlayerPrefs.HasKey("removeAdsPrice")) {
                adsPriceLabel.GetComponent<UILabel>().text = PlayerPrefs.GetString("removeAdsPrice");
            }
        }

        // Outside the store both purchase-management buttons are hidden, overriding the table and
        // every flag above.
        if(!isStore) {
            if(restorePurchase) {
                restorePurchase.SetActive(false);
            }
            if(removeAds) {
                removeAds.SetActive(false);
            }
        }

				// Requires an UnlockUI component on this same GameObject, otherwise GetComponent
				// returns null and the call throws. It runs last, after all layout changes are
				// done.
				GetComponent<UnlockUI>().ChangeVideoButtonsStatus();
	}

	/// <summary>
	/// Looks up scene objects by path with GameObject.Find, which returns only active objects and a
	/// single match, so these names should be unique among active objects when Start runs. Buttons,
	/// ribbons, Restore-purchase and Remove-ads go into uiElements for layout and highlighting.
	/// Titles, price labels, sprites and button labels are only stored. Label texts come from the
	/// strings loaded in Awake.
	/// </summary>
	private void FindUIElements() {
		// Labels
		levelTitle = GameObject.Find("Title/unlock-level");
		if(levelTitle) {}
		levelLabel = GameObject.Find("Title/lvl-lbl");
		if(levelLabel) {}
		storeTitle = GameObject.Find("Title/store");
		if(storeTitle) {}
		strawberriesLabel = GameObject.Find("Label-strawberries/straw-lbl");
		if(strawberriesLabel) {}
		notEnoughStrawberriesSprite = GameObject.Find("not-enough-strawberries");
		// The warning sprite starts fully transparent.
		if(notEnoughStrawberriesSprite) {
			notEnoughStrawberriesSprite.GetComponent<UISprite>().alpha = 0f;
		}

		// Buttons
		unlockWithStrawberriesButton = GameObject.Find("Unlock-with-strawberries");
		// Each element is added only when found, so this method never puts a null into uiElements;
		// the order of these calls is the order SetOrangeButton walks.
		if(unlockWithStrawberriesButton) uiElements.Add(unlockWithStrawberriesButton);
		strawberriesRibbon = GameObject.Find("Label-strawberries");
		if(strawberriesRibbon) uiElements.Add(strawberriesRibbon);


		unlockWithVideoButton = GameObject.Find("Unlock-with-video");
		if(unlockWithVideoButton) uiElements.Add(unlockWithVideoButton);
		freeRibbon = GameObject.Find("Label-free");
		if(freeRibbon) uiElements.Add(freeRibbon);


		strawberriesWithVideoButton = GameObject.Find("Strawberries-with-video");
		if(strawberriesWithVideoButton) uiElements.Add(strawberriesWithVideoButton);

		unlockWithMoneyButton = GameObject.Find("Unlock-with-money");
		if(unlockWithMoneyButton) uiElements.Add(unlockWithMoneyButton);
		moneyRibbon = GameObject.Find("Label-money");
		if(moneyRibbon) uiElements.Add(moneyRibbon);

		// Price labels are not added to uiElements, so the layout tables never move them;
		// positionButtons and SetPriceLabels only change their text.
		priceLabel = GameObject.Find("Label-money/price-lbl");
		adsPriceLabel = GameObject.Find("Label-ads/price-lbl");

		laterFreeLevelunlockSprite = GameObject.Find("later-free-level-unlock");
		laterFreeStrawberriesSprite = GameObject.Find("later-free-strawberries");

		restorePurchase = GameObject.Find("Restore-purchase");
		if(restorePurchase) uiElements.Add(restorePurchase);

		removeAds = GameObject.Find("Remove-ads");
		if(removeAds) uiElements.Add(removeAds);

		moneyBtnIconSprite = GameObject.Find("Unlock-with-money/icon");
		coinsLabel = GameObject.Find("unlock-coins-lbl");
		if(coinsLabel) {
        	}

		// Label text
		unlockAllButtonLabel = GameObject.Find("Unlock-with-money/btn-lbl");
		// The money button first gets Settings.unlockAllButtonLabel rather than the text loaded in
		// Awake; positionButtons later replaces it with unlockAllButtonLabel_text or
		// removeAdsButtonLabel_text depending on the mode.
		if(unlockAllButtonLabel) {
            		unlockAllButtonLabel.GetComponent<UILabel>().text = Settings.unlockAllButtonLabel;
        	}
		unlockWithVideoButtonLabel = GameObject.Find("Unlock-with-video/btn-lbl");
		if(unlockWithVideoButtonLabel) {
			unlockWithVideoButtonLabel.GetComponent<UILabel>().text = unlockWithVideoButtonLabel_text;
		}
		unlockWithStrawberriesButtonLabel = GameObject.Find("Unlock-with-strawberries/btn-lbl");
		if(unlockWithStrawberriesButtonLabel) {
			unlockWithStrawberriesButtonLabel.GetComponent<UILabel>().text = unlockWithStrawberriesButtonLabel_text;
		}
		getFreeStrawberriesButtonLabel = GameObject.Find("Strawberries-with-video/btn-lbl");
		if(getFreeStrawberriesButtonLabel) {
        	getFreeStrawberriesButtonLabel.GetComponent<UILabel>().text = getFreeStrawberriesButtonLabel_text;
    	}

	}

  /// <summary>
  /// Chooses which button to paint orange. In most cells this is the button placed at Y -70, the
  /// middle slot: popup mode 0 submode 1 puts Unlock-with-video at -70 and this picks
  /// unlockWithVideoButton. Cells [2,0] and [3,0] show one button at -33, and that button is the
  /// one picked. Each mode and isStore pair matches at most one of these blocks, so SetOrangeButton
  /// is called at most once.
  /// </summary>
  private void HighlightMiddleButton(int mode, int submode, bool isStore) {
      if(mode==0 && !isStore) {
          switch(submode) {
              case 0:
                SetOrangeButton(unlockWithStrawberriesButton);
                break;
              case 1:
                SetOrangeButton(unlockWithVideoButton);
                break;
                case 2:
                  SetOrangeButton(unlockWithStrawberriesButton);
                  break;
              default:
                SetOrangeButton(unlockWithMoneyButton);
                break;
          }
      }

      if(mode==0 && isStore) {
          switch(submode) {
              case 0:
                SetOrangeButton(strawberriesWithVideoButton);
                break;
              default:
                SetOrangeButton(unlockWithMoneyButton);
                break;
          }
      }

      if(mode==1 || mode==2) {
          if(!isStore) {
              switch(submode) {
                  case 0:
                      SetOrangeButton(unlockWithVideoButton);
                      break;
                  default:
                      SetOrangeButton(unlockWithMoneyButton);
                      break;
              }
          }
      }

      if(mode==1 || mode==2) {
          if(isStore) {
              switch(submode) {
                  case 0:
                    SetOrangeButton(strawberriesWithVideoButton);
                    break;
                  default:
                    SetOrangeButton(unlockWithMoneyButton);
                  break;
              }
          }
      }

      if(mode==3) {
          SetOrangeButton(unlockWithMoneyButton);
      }

      if(mode==4 && !isStore) {
          switch(submode) {
              case 0:
                SetOrangeButton(unlockWithStrawberriesButton);
                break;
              default:
                SetOrangeButton(unlockWithMoneyButton);
              break;
          }
      }

      if(mode==4 && isStore) {
          switch(submode) {
              case 0:
                SetOrangeButton(strawberriesWithVideoButton);
                break;
              default:
                SetOrangeButton(unlockWithMoneyButton);
              break;
          }
      }
  }

  /// <summary>
  /// Recolours the "bar" child of each element in uiElements, orange for the one equal to btnGO and
  /// blue for the rest. A null or destroyed btnGO returns early and leaves the earlier colours.
  /// Elements that are hidden, or that have no bar child, are not found and keep their old sprite.
  /// </summary>
  private void SetOrangeButton(GameObject btnGO) {
    if(!btnGO) return;

    for(int i=0; i<uiElements.Count; i++) {
        // The path is built from the element's name, so the bar must be a direct child named
        // exactly "bar".
        GameObject go_bg = GameObject.Find(uiElements[i].name+"/bar");
        if(go_bg) {
            go_bg.GetComponent<UISprite>().spriteName = (btnGO==uiElements[i]) ? "bar-orange":"bar-blue";
            Debug.LogWarning(go_bg.name);
        }
        go_bg = null;
    }
  }

	/// <summary>
	/// Builds both tables as local arrays and assigns them to the fields at the end. Every cell
	/// lists the same nine names, each with a string yPos and an "enabled" flag. A button and its
	/// ribbon are always 11 apart (67/56, -70/-81, -207/-218, -33/-44), so moving a button means
	/// changing both rows. Popup mode 0 cells stack three buttons at 67, -70 and -207 with the
	/// purchase row at -242; cell [0,0] puts video on top and strawberries in the middle.
	/// </summary>
	private void InitButtonsLayout() {
//POPUP
      Dictionary<string, Dictionary<string, string>>[,] buttonsLayout = new Dictionary<string, Dictionary<string, string>>[5,4];

      //Mode 0
      buttonsLayout[0,0] = new Dictionary<string, Dictionary<string, string>> {
          {"Unlock-with-video",           new Dictionary<string, string>{{"yPos", "67"},{"enabled","true"}} },
          {"Label-free",                  new Dictionary<string, string>{{"yPos", "56"},{"enabled","true"}} },
          {"Unlock-with-strawberries",    new Dictionary<string, string>{{"yPos", "-70"},{"enabled","true"}} },
          {"Label-strawberries",          new Dictionary<string, string>{{"yPos", "-81"},{"enabled","true"}} },
          {"Unlock-with-money",           new Dictionary<string, string>{{"yPos", "-207"},{"enabled","true"}} },
          {"Label-money",                 new Dictionary<string, string>{{"yPos", "-218"},{"enabled","true"}} },
          {"Strawberries-with-video",     new Dictionary<string, string>{{"yPos", "0"},{"enabled","false"}} },
          {"Restore-purchase",            new Dictionary<string, string>{{"yPos", "-242"},{"enabled","true"}} },
          {"Remove-ads",                  new Dictionary<string, string>{{"yPos", "-242"},{"enabled","true"}} },
      };

      // Swaps video and strawberries, so video takes the middle slot, which HighlightMiddleButton
      // marks for submode 1.
      buttonsLayout[0,1] = new Dictionary<string, Dictionary<string, string>> {
          {"Unlock-with-video",           new Dictionary<string, string>{{"yPos", "-70"},{"enabled","true"}} },
          {"Label-free",                  new Dictionary<string, string>{{"yPos", "-81"},{"enabled","true"}} },
          {"Unlock-with-strawberries",    new Dictionary<string, string>{{"yPos", "67"},{"enabled","true"}} },
          {"Label-strawberries",          new Dictionary<string, string>{{"yPos", "56"},{"enabled","true"}} },
          {"Unlock-with-money",           new Dictionary<string, string>{{"yPos", "-207"},{"enabled","true"}} },
          {"Label-money",                 new Dictionary<string, string>{{"yPos", "-218"},{"enabled","true"}} },
          {"Strawberries-with-video",     new Dictionary<string, string>{{"yPos", "0"},{"enabled","false"}} },
          {"Restore-purchase",            new Dictionary<string, string>{{"yPos", "-242"},{"enabled","true"}} },
          {"Remove-ads",                  new Dictionary<string, string>{{"yPos", "-242"},{"enabled","true"}} },
      };

      // Same contents as [0,0]; HighlightMiddleButton marks strawberries for both submode 0 and
      // submode 2.
      buttonsLayout[0,2] = new Dictionary<string, Dictionary<string, string>> {
          {"Unlock-with-video",           new Dictionary<string, string>{{"yPos", "67"},{"enabled","true"}} },
          {"Label-free",                  new Dictionary<string, string>{{"yPos", "56"},{"enabled","true"}} },
          {"Unlock-with-strawberries",    new Dictionary<string, string>{{"yPos", "-70"},{"enabled","true"}} },
          {"Label-strawberries",          new Dictionary<string, string>{{"yPos", "-81"},{"enabled","true"}} },
          {"Unlock-with-money",           new Dictionary<string, string>{{"yPos", "-207"},{"enabled","true"}} },
          {"Label-money",                 new Dictionary<string, string>{{"yPos", "-218"},{"enabled","true"}} },
          {"Strawberries-with-video",     new Dictionary<string, string>{{"yPos", "0"},{"enabled","false"}} },
          {"Restore-purchase",            new Dictionary<string, string>{{"yPos", "-242"},{"enabled","true"}} },
          {"Remove-ads",                  new Dictionary<string, string>{{"yPos", "-242"},{"enabled","true"}} },
      };

      // Money takes the middle slot and strawberries drop to -207, matching the orange money bar
      // for submode 3.
      buttonsLayout[0,3] = new Dictionary<string, Dictionary<string, string>> {
          {"Unlock-with-video",           new Dictionary<string, string>{{"yPos", "67"},{"enabled","true"}} },
          {"Label-free",                  new Dictionary<string, string>{{"yPos", "56"},{"enabled","true"}} },
          {"Unlock-with-strawberries",    new Dictionary<string, string>{{"yPos", "-207"},{"enabled","true"}} },
          {"Label-strawberries",          new Dictionary<string, string>{{"yPos", "-218"},{"enabled","true"}} },
          {"Unlock-with-money",           new Dictionary<string, string>{{"yPos", "-70"},{"enabled","true"}} },
          {"Label-money",                 new Dictionary<string, string>{{"yPos", "-81"},{"enabled","true"}} },
          {"Strawberries-with-video",     new Dictionary<string, string>{{"yPos", "0"},{"enabled","false"}} },
          {"Restore-purchase",            new Dictionary<string, string>{{"yPos", "-242"},{"enabled","true"}} },
          {"Remove-ads",                  new Dictionary<string, string>{{"yPos", "-242"},{"enabled","true"}} },
      };

      //Mode 1
      buttonsLayout[1,0] = new Dictionary<string, Dictionary<string, string>> {
          {"Unlock-with-video",           new Dictionary<string, string>{{"yPos", "-70"},{"enabled","true"}} },
          {"Label-free",                  new Dictionary<string, string>{{"yPos", "-81"},{"enabled","true"}} },
          {"Unlock-with-strawberries",    new Dictionary<string, string>{{"yPos", "-70"},{"enabled","false"}} },
          {"Label-strawberries",          new Dictionary<string, string>{{"yPos", "-81"},{"enabled","false"}} },
          {"Unlock-with-money",           new Dictionary<string, string>{{"yPos", "67"},{"enabled","true"}} },
          {"Label-money",                 new Dictionary<string, string>{{"yPos", "56"},{"enabled","true"}} },
          {"Strawberries-with-video",     new Dictionary<string, string>{{"yPos", "0"},{"enabled","false"}} },
          {"Restore-purchase",            new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
          {"Remove-ads",                  new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
      };

      // [1,0] above puts video in the middle with money at 67; this cell swaps them so money is in
      // the middle. Strawberries stay disabled in every mode 1 cell, and the purchase row sits at
      // -195.
      buttonsLayout[1,1] = new Dictionary<string, Dictionary<string, string>> {
          {"Unlock-with-video",           new Dictionary<string, string>{{"yPos", "67"},{"enabled","true"}} },
          {"Label-free",                  new Dictionary<string, string>{{"yPos", "56"},{"enabled","true"}} },
          {"Unlock-with-strawberries",    new Dictionary<string, string>{{"yPos", "67"},{"enabled","false"}} },
          {"Label-strawberries",          new Dictionary<string, string>{{"yPos", "56"},{"enabled","false"}} },
          {"Unlock-with-money",           new Dictionary<string, string>{{"yPos", "-70"},{"enabled","true"}} },
          {"Label-money",                 new Dictionary<string, string>{{"yPos", "-81"},{"enabled","true"}} },
          {"Strawberries-with-video",     new Dictionary<string, string>{{"yPos", "0"},{"enabled","false"}} },
          {"Restore-purchase",            new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
          {"Remove-ads",                  new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
      };

      // Same contents as [1,1].
      buttonsLayout[1,2] = new Dictionary<string, Dictionary<string, string>> {
          {"Unlock-with-video",           new Dictionary<string, string>{{"yPos", "67"},{"enabled","true"}} },
          {"Label-free",                  new Dictionary<string, string>{{"yPos", "56"},{"enabled","true"}} },
          {"Unlock-with-strawberries",    new Dictionary<string, string>{{"yPos", "67"},{"enabled","false"}} },
          {"Label-strawberries",          new Dictionary<string, string>{{"yPos", "56"},{"enabled","false"}} },
          {"Unlock-with-money",           new Dictionary<string, string>{{"yPos", "-70"},{"enabled","true"}} },
          {"Label-money",                 new Dictionary<string, string>{{"yPos", "-81"},{"enabled","true"}} },
          {"Strawberries-with-video",     new Dictionary<string, string>{{"yPos", "0"},{"enabled","false"}} },
          {"Restore-purchase",            new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
          {"Remove-ads",                  new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
      };

      buttonsLayout[1,3] = new Dictionary<string, Dictionary<string, string>> {
          {"Unlock-with-video",           new Dictionary<string, string>{{"yPos", "67"},{"enabled","true"}} },
          {"Label-free",                  new Dictionary<string, string>{{"yPos", "56"},{"enabled","true"}} },
          {"Unlock-with-strawberries",    new Dictionary<string, string>{{"yPos", "67"},{"enabled","false"}} },
          {"Label-strawberries",          new Dictionary<string, string>{{"yPos", "56"},{"enabled","false"}} },
          {"Unlock-with-money",           new Dictionary<string, string>{{"yPos", "-70"},{"enabled","true"}} },
          {"Label-money",                 new Dictionary<string, string>{{"yPos", "-81"},{"enabled","true"}} },
          {"Strawberries-with-video",     new Dictionary<string, string>{{"yPos", "0"},{"enabled","false"}} },
          {"Restore-purchase",            new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
          {"Remove-ads",                  new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
      };

      //Mode 2
      buttonsLayout[2,0] = new Dictionary<string, Dictionary<string, string>> {
          {"Unlock-with-video",           new Dictionary<string, string>{{"yPos", "-33"},{"enabled","true"}} },
          {"Label-free",                  new Dictionary<string, string>{{"yPos", "-44"},{"enabled","true"}} },
          {"Unlock-with-strawberries",    new Dictionary<string, string>{{"yPos", "-70"},{"enabled","false"}} },
          {"Label-strawberries",          new Dictionary<string, string>{{"yPos", "-81"},{"enabled","false"}} },
          {"Unlock-with-money",           new Dictionary<string, string>{{"yPos", "67"},{"enabled","false"}} },
          {"Label-money",                 new Dictionary<string, string>{{"yPos", "56"},{"enabled","false"}} },
          {"Strawberries-with-video",     new Dictionary<string, string>{{"yPos", "0"},{"enabled","false"}} },
          {"Restore-purchase",            new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
          {"Remove-ads",                  new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
      };

      // [2,0] above shows only the video button, centred at -33, with money disabled, and
      // positionButtons also forces money off for that cell. This cell returns to video on top and
      // money in the middle.
      buttonsLayout[2,1] = new Dictionary<string, Dictionary<string, string>> {
          {"Unlock-with-video",           new Dictionary<string, string>{{"yPos", "67"},{"enabled","true"}} },
          {"Label-free",                  new Dictionary<string, string>{{"yPos", "56"},{"enabled","true"}} },
          {"Unlock-with-strawberries",    new Dictionary<string, string>{{"yPos", "67"},{"enabled","false"}} },
          {"Label-strawberries",          new Dictionary<string, string>{{"yPos", "56"},{"enabled","false"}} },
          {"Unlock-with-money",           new Dictionary<string, string>{{"yPos", "-70"},{"enabled","true"}} },
          {"Label-money",                 new Dictionary<string, string>{{"yPos", "-81"},{"enabled","true"}} },
          {"Strawberries-with-video",     new Dictionary<string, string>{{"yPos", "0"},{"enabled","false"}} },
          {"Restore-purchase",            new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
          {"Remove-ads",                  new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
      };

      // Same contents as [2,1].
      buttonsLayout[2,2] = new Dictionary<string, Dictionary<string, string>> {
          {"Unlock-with-video",           new Dictionary<string, string>{{"yPos", "67"},{"enabled","true"}} },
          {"Label-free",                  new Dictionary<string, string>{{"yPos", "56"},{"enabled","true"}} },
          {"Unlock-with-strawberries",    new Dictionary<string, string>{{"yPos", "67"},{"enabled","false"}} },
          {"Label-strawberries",          new Dictionary<string, string>{{"yPos", "56"},{"enabled","false"}} },
          {"Unlock-with-money",           new Dictionary<string, string>{{"yPos", "-70"},{"enabled","true"}} },
          {"Label-money",                 new Dictionary<string, string>{{"yPos", "-81"},{"enabled","true"}} },
          {"Strawberries-with-video",     new Dictionary<string, string>{{"yPos", "0"},{"enabled","false"}} },
          {"Restore-purchase",            new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
          {"Remove-ads",                  new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
      };

      buttonsLayout[2,3] = new Dictionary<string, Dictionary<string, string>> {
          {"Unlock-with-video",           new Dictionary<string, string>{{"yPos", "67"},{"enabled","true"}} },
          {"Label-free",                  new Dictionary<string, string>{{"yPos", "56"},{"enabled","true"}} },
          {"Unlock-with-strawberries",    new Dictionary<string, string>{{"yPos", "67"},{"enabled","false"}} },
          {"Label-strawberries",          new Dictionary<string, string>{{"yPos", "56"},{"enabled","false"}} },
          {"Unlock-with-money",           new Dictionary<string, string>{{"yPos", "-70"},{"enabled","true"}} },
          {"Label-money",                 new Dictionary<string, string>{{"yPos", "-81"},{"enabled","true"}} },
          {"Strawberries-with-video",     new Dictionary<string, string>{{"yPos", "0"},{"enabled","false"}} },
          {"Restore-purchase",            new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
          {"Remove-ads",                  new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
      };

      //Mode 3
      buttonsLayout[3,0] = new Dictionary<string, Dictionary<string, string>> {
          {"Unlock-with-video",           new Dictionary<string, string>{{"yPos", "-70"},{"enabled","false"}} },
          {"Label-free",                  new Dictionary<string, string>{{"yPos", "-81"},{"enabled","false"}} },
          {"Unlock-with-strawberries",    new Dictionary<string, string>{{"yPos", "-70"},{"enabled","false"}} },
          {"Label-strawberries",          new Dictionary<string, string>{{"yPos", "-81"},{"enabled","false"}} },
          {"Unlock-with-money",           new Dictionary<string, string>{{"yPos", "-33"},{"enabled","true"}} },
          {"Label-money",                 new Dictionary<string, string>{{"yPos", "-44"},{"enabled","true"}} },
          {"Strawberries-with-video",     new Dictionary<string, string>{{"yPos", "0"},{"enabled","false"}} },
          {"Restore-purchase",            new Dictionary<string, string>{{"yPos", "-175"},{"enabled","true"}} },
          {"Remove-ads",                  new Dictionary<string, string>{{"yPos", "-175"},{"enabled","false"}} },
      };

      // [3,0] above shows only the money button at -33, keeps Remove-ads disabled and raises
      // Restore-purchase to -175; positionButtons always uses [3,0] for mode 3 because it sets
      // submode to 0. This cell, like [3,2] and [3,3], shows strawberries at 67 and money at -70.
      buttonsLayout[3,1] = new Dictionary<string, Dictionary<string, string>> {
          {"Unlock-with-video",           new Dictionary<string, string>{{"yPos", "67"},{"enabled","false"}} },
          {"Label-free",                  new Dictionary<string, string>{{"yPos", "56"},{"enabled","false"}} },
          {"Unlock-with-strawberries",    new Dictionary<string, string>{{"yPos", "67"},{"enabled","true"}} },
          {"Label-strawberries",          new Dictionary<string, string>{{"yPos", "56"},{"enabled","true"}} },
          {"Unlock-with-money",           new Dictionary<string, string>{{"yPos", "-70"},{"enabled","true"}} },
          {"Label-money",                 new Dictionary<string, string>{{"yPos", "-81"},{"enabled","true"}} },
          {"Strawberries-with-video",     new Dictionary<string, string>{{"yPos", "0"},{"enabled","false"}} },
          {"Restore-purchase",            new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
          {"Remove-ads",                  new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
      };

      buttonsLayout[3,2] = new Dictionary<string, Dictionary<string, string>> {
          {"Unlock-with-video",           new Dictionary<string, string>{{"yPos", "67"},{"enabled","false"}} },
          {"Label-free",                  new Dictionary<string, string>{{"yPos", "56"},{"enabled","false"}} },
          {"Unlock-with-strawberries",    new Dictionary<string, string>{{"yPos", "67"},{"enabled","true"}} },
          {"Label-strawberries",          new Dictionary<string, string>{{"yPos", "56"},{"enabled","true"}} },
          {"Unlock-with-money",           new Dictionary<string, string>{{"yPos", "-70"},{"enabled","true"}} },
          {"Label-money",                 new Dictionary<string, string>{{"yPos", "-81"},{"enabled","true"}} },
          {"Strawberries-with-video",     new Dictionary<string, string>{{"yPos", "0"},{"enabled","false"}} },
          {"Restore-purchase",            new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
          {"Remove-ads",                  new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
      };

      buttonsLayout[3,3] = new Dictionary<string, Dictionary<string, string>> {
          {"Unlock-with-video",           new Dictionary<string, string>{{"yPos", "67"},{"enabled","false"}} },
          {"Label-free",                  new Dictionary<string, string>{{"yPos", "56"},{"enabled","false"}} },
          {"Unlock-with-strawberries",    new Dictionary<string, string>{{"yPos", "67"},{"enabled","true"}} },
          {"Label-strawberries",          new Dictionary<string, string>{{"yPos", "56"},{"enabled","true"}} },
          {"Unlock-with-money",           new Dictionary<string, string>{{"yPos", "-70"},{"enabled","true"}} },
          {"Label-money",                 new Dictionary<string, string>{{"yPos", "-81"},{"enabled","true"}} },
          {"Strawberries-with-video",     new Dictionary<string, string>{{"yPos", "0"},{"enabled","false"}} },
          {"Restore-purchase",            new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
          {"Remove-ads",                  new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
      };

      //Mode 4
      buttonsLayout[4,0] = new Dictionary<string, Dictionary<string, string>> {
          {"Unlock-with-video",           new Dictionary<string, string>{{"yPos", "-70"},{"enabled","false"}} },
          {"Label-free",                  new Dictionary<string, string>{{"yPos", "-81"},{"enabled","false"}} },
          {"Unlock-with-strawberries",    new Dictionary<string, string>{{"yPos", "-70"},{"enabled","true"}} },
          {"Label-strawberries",          new Dictionary<string, string>{{"yPos", "-81"},{"enabled","true"}} },
          {"Unlock-with-money",           new Dictionary<string, string>{{"yPos", "67"},{"enabled","true"}} },
          {"Label-money",                 new Dictionary<string, string>{{"yPos", "56"},{"enabled","true"}} },
          {"Strawberries-with-video",     new Dictionary<string, string>{{"yPos", "0"},{"enabled","false"}} },
          {"Restore-purchase",            new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
          {"Remove-ads",                  new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
      };

      // [4,0] above puts money on top and strawberries in the middle; this cell swaps them so
      // money is in the middle. Video stays disabled in both.
      buttonsLayout[4,1] = new Dictionary<string, Dictionary<string, string>> {
          {"Unlock-with-video",           new Dictionary<string, string>{{"yPos", "67"},{"enabled","false"}} },
          {"Label-free",                  new Dictionary<string, string>{{"yPos", "56"},{"enabled","false"}} },
          {"Unlock-with-strawberries",    new Dictionary<string, string>{{"yPos", "67"},{"enabled","true"}} },
          {"Label-strawberries",          new Dictionary<string, string>{{"yPos", "56"},{"enabled","true"}} },
          {"Unlock-with-money",           new Dictionary<string, string>{{"yPos", "-70"},{"enabled","true"}} },
          {"Label-money",                 new Dictionary<string, string>{{"yPos", "-81"},{"enabled","true"}} },
          {"Strawberries-with-video",     new Dictionary<string, string>{{"yPos", "0"},{"enabled","false"}} },
          {"Restore-purchase",            new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
          {"Remove-ads",                  new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
      };

      // [4,2] and [4,3] show video in place of strawberries, with money in the middle.
      buttonsLayout[4,2] = new Dictionary<string, Dictionary<string, string>> {
          {"Unlock-with-video",           new Dictionary<string, string>{{"yPos", "67"},{"enabled","true"}} },
          {"Label-free",                  new Dictionary<string, string>{{"yPos", "56"},{"enabled","true"}} },
          {"Unlock-with-strawberries",    new Dictionary<string, string>{{"yPos", "67"},{"enabled","false"}} },
          {"Label-strawberries",          new Dictionary<string, string>{{"yPos", "56"},{"enabled","false"}} },
          {"Unlock-with-money",           new Dictionary<string, string>{{"yPos", "-70"},{"enabled","true"}} },
          {"Label-money",                 new Dictionary<string, string>{{"yPos", "-81"},{"enabled","true"}} },
          {"Strawberries-with-video",     new Dictionary<string, string>{{"yPos", "0"},{"enabled","false"}} },
          {"Restore-purchase",            new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
          {"Remove-ads",                  new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
      };

      buttonsLayout[4,3] = new Dictionary<string, Dictionary<string, string>> {
          {"Unlock-with-video",           new Dictionary<string, string>{{"yPos", "67"},{"enabled","true"}} },
          {"Label-free",                  new Dictionary<string, string>{{"yPos", "56"},{"enabled","true"}} },
          {"Unlock-with-strawberries",    new Dictionary<string, string>{{"yPos", "67"},{"enabled","false"}} },
          {"Label-strawberries",          new Dictionary<string, string>{{"yPos", "56"},{"enabled","false"}} },
          {"Unlock-with-money",           new Dictionary<string, string>{{"yPos", "-70"},{"enabled","true"}} },
          {"Label-money",                 new Dictionary<string, string>{{"yPos", "-81"},{"enabled","true"}} },
          {"Strawberries-with-video",     new Dictionary<string, string>{{"yPos", "0"},{"enabled","false"}} },
          {"Restore-purchase",            new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
          {"Remove-ads",                  new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
      };

        // The locals shadow the fields of the same name, and these two assignments are what
        // publish the tables; until they run, positionButtons would index null arrays.
        this.buttonsLayout = buttonsLayout;

//STORE
      Dictionary<string, Dictionary<string, string>>[,] buttonsLayoutStore = new Dictionary<string, Dictionary<string, string>>[2,2];

      //Mode 0
      buttonsLayoutStore[0,0] = new Dictionary<string, Dictionary<string, string>> {
          {"Unlock-with-video",           new Dictionary<string, string>{{"yPos", "67"},{"enabled","false"}} },
          {"Label-free",                  new Dictionary<string, string>{{"yPos", "56"},{"enabled","false"}} },
          {"Unlock-with-strawberries",    new Dictionary<string, string>{{"yPos", "-70"},{"enabled","false"}} },
          {"Label-strawberries",          new Dictionary<string, string>{{"yPos", "-81"},{"enabled","true"}} },
          {"Unlock-with-money",           new Dictionary<string, string>{{"yPos", "67"},{"enabled","true"}} },
          {"Label-money",                 new Dictionary<string, string>{{"yPos", "56"},{"enabled","true"}} },
          {"Strawberries-with-video",     new Dictionary<string, string>{{"yPos", "-70"},{"enabled","true"}} },
          {"Restore-purchase",            new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
          {"Remove-ads",                  new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
      };

      // Store cells disable the video and strawberries unlock buttons and show
      // Strawberries-with-video and money; [0,0] above has money on top and
      // Strawberries-with-video in the middle, and [0,1] swaps them. Label-strawberries stays
      // enabled, always 11 below Strawberries-with-video.
      buttonsLayoutStore[0,1] = new Dictionary<string, Dictionary<string, string>> {
          {"Unlock-with-video",           new Dictionary<string, string>{{"yPos", "67"},{"enabled","false"}} },
          {"Label-free",                  new Dictionary<string, string>{{"yPos", "56"},{"enabled","false"}} },
          {"Unlock-with-strawberries",    new Dictionary<string, string>{{"yPos", "-70"},{"enabled","false"}} },
          {"Label-strawberries",          new Dictionary<string, string>{{"yPos", "56"},{"enabled","true"}} },
          {"Unlock-with-money",           new Dictionary<string, string>{{"yPos", "-70"},{"enabled","true"}} },
          {"Label-money",                 new Dictionary<string, string>{{"yPos", "-81"},{"enabled","true"}} },
          {"Strawberries-with-video",     new Dictionary<string, string>{{"yPos", "67"},{"enabled","true"}} },
          {"Restore-purchase",            new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
          {"Remove-ads",                  new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
      };

      //Mode 1
      buttonsLayoutStore[1,0] = new Dictionary<string, Dictionary<string, string>> {
          {"Unlock-with-video",           new Dictionary<string, string>{{"yPos", "67"},{"enabled","false"}} },
          {"Label-free",                  new Dictionary<string, string>{{"yPos", "56"},{"enabled","false"}} },
          {"Unlock-with-strawberries",    new Dictionary<string, string>{{"yPos", "-70"},{"enabled","false"}} },
          {"Label-strawberries",          new Dictionary<string, string>{{"yPos", "-81"},{"enabled","true"}} },
          {"Unlock-with-money",           new Dictionary<string, string>{{"yPos", "67"},{"enabled","true"}} },
          {"Label-money",                 new Dictionary<string, string>{{"yPos", "56"},{"enabled","true"}} },
          {"Strawberries-with-video",     new Dictionary<string, string>{{"yPos", "-70"},{"enabled","true"}} },
          {"Restore-purchase",            new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
          {"Remove-ads",                  new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
      };

      // Both store mode 1 cells repeat their mode 0 counterparts entry for entry.
      buttonsLayoutStore[1,1] = new Dictionary<string, Dictionary<string, string>> {
          {"Unlock-with-video",           new Dictionary<string, string>{{"yPos", "67"},{"enabled","false"}} },
          {"Label-free",                  new Dictionary<string, string>{{"yPos", "56"},{"enabled","false"}} },
          {"Unlock-with-strawberries",    new Dictionary<string, string>{{"yPos", "-70"},{"enabled","false"}} },
          {"Label-strawberries",          new Dictionary<string, string>{{"yPos", "56"},{"enabled","true"}} },
          {"Unlock-with-money",           new Dictionary<string, string>{{"yPos", "-70"},{"enabled","true"}} },
          {"Label-money",                 new Dictionary<string, string>{{"yPos", "-81"},{"enabled","true"}} },
          {"Strawberries-with-video",     new Dictionary<string, string>{{"yPos", "67"},{"enabled","true"}} },
          {"Restore-purchase",            new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
          {"Remove-ads",                  new Dictionary<string, string>{{"yPos", "-195"},{"enabled","true"}} },
      };

			this.buttonsLayoutStore = buttonsLayoutStore;
    }

	/// <summary>
	/// Refreshes only the two price texts, using the same rules as the end of positionButtons, so a
	/// caller can update prices without re-running the layout. Missing PlayerPrefs keys leave the
	/// labels unchanged; mode 3 puts removeAdsPrice on the money price label, but only when
	/// unlockAllPrice is also stored.
	/// </summary>
	public void SetPriceLabels(int mode) {
		if(priceLabel) {
			if(PlayerPrefs.HasKey("unlockAllPrice")) {
				if(mode!=3) {
					priceLabel.GetComponent<UILabel>().text = PlayerPrefs.GetString("unlockAllPrice");
				} else {
					if(PlayerPrefs.HasKey("removeAdsPrice")) {
						priceLabel.GetComponent<UILabel>().text = PlayerPrefs.GetString("removeAdsPrice");
					}
				}
			}
		}

		// The remove-ads price label shows removeAdsPrice whenever that key is stored, whatever
		// the mode.
		if(adsPriceLabel) {
			if(PlayerPrefs.HasKey("removeAdsPrice")) {
				adsPriceLabel.GetComponent<UILabel>().text = PlayerPrefs.GetString("removeAdsPrice");
			}
		}
	}

    /// <summary>
    /// Runs in Awake, before FindUIElements and positionButtons copy these strings into labels.
    /// Each call passes a key and a literal text; two of the literals contain a newline escape, so
    /// those texts span two lines.
    /// </summary>
    private void GetButtonsLabels() {
        unlockAllButtonLabel_text = Settings.getGameData("unlockAllButtonLabel", "Unlock All LEVELS\n+ remove ads");
        removeAdsButtonLabel_text = Settings.getGameData("removeAdsButtonLabel", "Remove ads");
        unlockWithVideoButtonLabel_text = Settings.getGameData("unlockWithVideoButtonLabel", "Unlock FOR FREE");
        unlockWithStrawberriesButtonLabel_text = Settings.getGameData("unlockWithStrawberriesButtonLabel", "Unlock with strawberries");
        getFreeStrawberriesButtonLabel_text = Settings.getGameData("getFreeStrawberriesButtonLabel", "Get strawberries\nfor FREE!");
    }
}
