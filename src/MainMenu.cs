/*
 * Runs a start screen on Unity's immediate-mode GUI, where one state enum picks which screen OnGUI
 * draws each frame: main buttons, credits, options, a saved-game list, a horizontally sliding
 * level picker, or a loading label. Awake loads config, the save list and languages, then computes
 * every rectangle once from the scaled image sizes, so the layout depends on that order. Starting
 * or continuing a game goes through a coroutine that fills MainGame statics and the SaveManager's
 * save list before loading the level's scene. A queue of alerts overlays everything: while any
 * alert is pending the current screen is not drawn, and only the first alert takes input.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using UserInterface;


public class MainMenu : MonoBehaviour {
	
	/// <summary>
	/// Inspector-editable entry for one selectable level. level_name is passed to
	/// Application.LoadLevel as the scene name and is stored in the save entry, level_id indexes
	/// MainGame.locale.mainmenu.levels for the caption, and level_image is drawn in the picker
	/// card.
	/// </summary>
	[Serializable]
	public class LevelType
	{
		public string level_name;
		public int level_id;
		public Texture2D level_image;
	}
	
	/// <summary>
	/// Skins whose label and custom-style font sizes are rescaled in Awake from each entry's sizes
	/// array.
	/// </summary>
	public GUISkinResize[] resizable;
	/// <summary>
	/// The order of this array is the left-to-right order of pages in the new-game picker, and
	/// Awake sizes the picker strip from its length.
	/// </summary>
	public LevelType[] levels;
	
	public GUISkin skin;
	/// <summary>
	/// Compared against the demo value to decide whether the main menu gets a fourth button row
	/// that opens a store page.
	/// </summary>
	public GameManager.BuildStyleType buildType;
	public Image2D background;
	
	public Image2D logoCommanager;
	public Image2D logoZenderix;
	public Image2D mainNewgame;
	public Image2D mainContinue;
	public Image2D mainOptions;
	public Image2D mainFull;
	
	public Image2D selectLeftLevel;
	public Image2D selectRightLevel;
	public Image2D selectBackground;
	public Image2D selectStartGame;
	public Image2D selectCityModal;
	
	public Image2D continueBackground;
	public Image2D continueStartGame;
	public Image2D continueRemoveGame;
	
	public Image2D optionsBackground;
	public Image2D optionsMoreSound;
	public Image2D optionsMinusSound;
	public Image2D optionsFacebook;
	public Image2D optionsTwitter;
	public Image2D optionsEnglishButton;
	public Image2D optionsPortButton;
	public Image2D optionsConfirm;
	public Image2D optionsCancel;
	
	public GUISkin alertSkin;
	public Image2D alertBackgroundGlobal;
	public Image2D alertBackground;
	public Image2D alertConfirm;
	public Image2D alertCancel;
	public Image2D alertOk;
	
	
	/// <summary>
	/// Taken from the same GameObject in Awake. It owns the save list that the continue, delete and
	/// new-game flows read and write.
	/// </summary>
	SaveManager _saveManager;
	/// <summary>
	/// Set from claimForSaveList in Awake. OnGUIContinue clears it when the list turns out empty,
	/// which sends the player to the level picker instead.
	/// </summary>
	bool haveSaves;
	
	enum MenuStateStatus {main,credits,options,cont_game,new_game,loading};
	/// <summary>
	/// Selects which OnGUI* screen is drawn; only button handlers and the coroutine starters change
	/// it.
	/// </summary>
	MenuStateStatus menuState;
	
	Rect rectLogoCommanager;
	Rect rectLogoZenderix;
	Rect rectLoading;
	
	/* Main variables */
	Rect rectMainMenuGroup;
	Rect rectMainMenuNewGame;
	Rect rectMainMenuNewGameLabel;
	Rect rectMainMenuContinue;
	Rect rectMainMenuContinueLabel;
	Rect rectMainMenuOptions;
	Rect rectMainMenuOptionsLabel;
	Rect rectMainMenuFull;
	Rect rectMainMenuFullLabel;
	Rect rectMainMenuCredits;
	Rect rectCreditsLabel;
	/* END MAIN */
	
	/* Options variables */
	Rect rectOptionsGroup;
	Rect rectOptionsBackground;
	Rect rectOptionsMusicGroup;
	Rect rectOptionsSfxGroup;
	Rect rectOptionsMusicMore;
	Rect rectOptionsMusicMinus;
	Rect rectOptionsMusicLabel;
	Rect rectOptionsMusicTotal;
	Rect rectOptionsFacebook;
	Rect rectOptionsTwitter;
	Rect rectOptionsChangeLanguage;
	Rect rectOptionschangeLanguageButton;
	Rect rectOptionsConfirm;
	Rect rectOptionsCancel;
	
	/// <summary>
	/// Snapshot of the three settings, taken when the options screen opens, so that Cancel can undo
	/// the live edits made by the plus, minus and language buttons.
	/// </summary>
	string oldLanguage;
	int oldVolume;
	int oldSfx;
	bool changed;
	/* END OPTIONS */
	
	/* CONTINUE */
	Rect rectContinueGroup;
	Rect rectContinueItemGroup;
	Rect rectContinueItemGroupBack;
	Rect rectContinueItemGroupLabel;
	Rect rectContinueItemRemoveKey;
	
	/// <summary>
	/// Index of the save row whose remove button was pressed. deleteLevelSaved reads it later, when
	/// the confirm alert fires, because the alert callback takes no arguments.
	/// </summary>
	int deleteThisKey;
	/* END CONTINUE */
	
	/* NEW GAME */
	Rect rectLevelSelectBig;
	/// <summary>
	/// One screen-sized page of the picker. Awake also uses it to center the card, and OnGUINewGame
	/// rewrites its x for each level while drawing.
	/// </summary>
	Rect rectLevelSelectBigArea;
	Rect rectLevelSelectGroup;
	Rect rectLevelSelectGroupBackground;
	Rect rectLevelSelectGroupStartButton;
	Rect rectLevelSelectGroupImage;
	Rect rectLevelSelectGroupLabel;
	Rect rectLevelSelectLeft;
	Rect rectLevelSelectRight;
	/// <summary>
	/// Index of the level page being targeted, kept between 0 and levels.Length-1 by the arrow
	/// checks; it decides which arrows are drawn.
	/// </summary>
	int indKey;
	
	/// <summary>
	/// The x the level strip slides toward. Each arrow press moves it by one page width, so page n
	/// rests at -n times the screen width.
	/// </summary>
	float targetX;
	
	/// <summary>
	/// Index the new game's save entry will occupy. StartGameLevel recomputes it from the list
	/// length before using it.
	/// </summary>
	int slotToSave;
	/* END NEW GAME */
	
	/* ALERTS VARS*/
	List<Alert> alerts = new List<Alert>();
	/// <summary>
	/// Full-screen rectangle reused for the menu backdrop, the alert dimmer and the credits
	/// click-anywhere button.
	/// </summary>
	Rect rectAlertbackgroundGeral;
	Rect rectAlertGroup;
	Rect rectAlertBackground;
	Rect rectAlertTitle;
	Rect rectAlertOkButton;
	Rect rectAlertYesButton;
	Rect rectAlertNoButton;
	Rect rectAlertContent;
	Rect rectAlertContentSecond;
	/* END ALERTS */
	
	
	void Awake()
	{
		// SaveManager must sit on the same GameObject; if it is missing, GetComponent returns null
		// and the calls that follow throw.
		_saveManager=this.GetComponent<SaveManager>();
		_saveManager.claimForConfig();
		haveSaves=_saveManager.claimForSaveList();
		
		MainGame.loadLanguages();
		
		// Every rectangle in the layout region reads width and height from these images, so these
		// calls must stay ahead of that region.
		TextureUtils.verifyResolution();
		TextureUtils.fixImage2D(logoCommanager);
		TextureUtils.fixImage2D(logoZenderix);
		TextureUtils.fixImage2D(mainNewgame);
		TextureUtils.fixImage2D(mainContinue);
		TextureUtils.fixImage2D(mainOptions);
		
		TextureUtils.fixImage2D(selectLeftLevel);
		TextureUtils.fixImage2D(selectRightLevel);
		TextureUtils.fixImage2D(selectBackground);
		TextureUtils.fixImage2D(selectStartGame);
		TextureUtils.fixImage2D(selectCityModal);
		
		TextureUtils.fixImage2D(continueBackground);
		TextureUtils.fixImage2D(continueStartGame);
		TextureUtils.fixImage2D(continueRemoveGame);
		
		TextureUtils.fixImage2D(optionsBackground);
		TextureUtils.fixImage2D(optionsMoreSound);
		TextureUtils.fixImage2D(optionsMinusSound);
		TextureUtils.fixImage2D(optionsFacebook);
		TextureUtils.fixImage2D(optionsTwitter);
		TextureUtils.fixImage2D(optionsEnglishButton);
		TextureUtils.fixImage2D(optionsPortButton);
		TextureUtils.fixImage2D(optionsConfirm);
		TextureUtils.fixImage2D(optionsCancel);
		
		TextureUtils.fixImage2D(alertBackground);
		TextureUtils.fixImage2D(alertConfirm);
		TextureUtils.fixImage2D(alertCancel);
		TextureUtils.fixImage2D(alertOk);
		
		#region BASIC RECT SIZE
		
		// Logos are centered by subtracting half their width from the screen center. For example,
		// a 1280-wide screen and a 400-wide logo give x = 440. The first logo sits eH(45) from the
		// top and the second sits eH(40) above the bottom edge.
		rectLogoCommanager=new Rect(Screen.width/2-logoCommanager.width/2,eH(45),logoCommanager.width,logoCommanager.height);
		rectLogoZenderix=new Rect(Screen.width/2-logoZenderix.width/2,Screen.height-logoZenderix.height-eH(40),logoZenderix.width,logoZenderix.height);
		// The alert box is centered on screen. The rectangles after it are relative to the box
		// because they are drawn inside BeginGroup(rectAlertGroup). The OK button sits eH(10)
		// below the content, and yes and no share its y at the left and right.
		rectAlertGroup=new Rect(Screen.width/2-alertBackground.width/2,Screen.height/2-alertBackground.height/2,alertBackground.width,alertBackground.height);
		rectAlertBackground=new Rect(0,0,rectAlertGroup.width,rectAlertGroup.height);
		rectAlertTitle=new Rect(eW(20),eH(13),rectAlertGroup.width,eH(32));
		rectAlertContent=new Rect(0,eH(47),rectAlertGroup.width,eH(125));
		rectAlertContentSecond=new Rect(eW(145),eH(47),eW(250),eH(125));
		rectAlertOkButton=new Rect(rectAlertGroup.width/2-alertOk.width/2,rectAlertContent.y+rectAlertContent.height+eH(10),alertOk.width,alertOk.height);
		rectAlertYesButton=new Rect(eW(30),rectAlertOkButton.y,alertConfirm.width,alertConfirm.height);
		rectAlertNoButton=new Rect(rectAlertGroup.width-alertCancel.width-eW(20),rectAlertOkButton.y,alertCancel.width,alertCancel.height);
		rectAlertbackgroundGeral=new Rect(0,0,Screen.width,Screen.height);
		
		// Main buttons stack with no gap from the group origin: each row's y is the previous row's
		// y plus its height. Labels share a row's rectangle but start eW(105) in, to clear the
		// button art.
		rectMainMenuNewGame=new Rect(0,0,mainNewgame.width,mainNewgame.height);
		rectMainMenuNewGameLabel=new Rect(eW(105),rectMainMenuNewGame.y,rectMainMenuNewGame.width,rectMainMenuNewGame.height);
		
		rectMainMenuContinue=new Rect(0,rectMainMenuNewGame.height,mainContinue.width,mainContinue.height);
		rectMainMenuContinueLabel=new Rect(rectMainMenuNewGameLabel.x,rectMainMenuContinue.y,rectMainMenuContinue.width,rectMainMenuContinue.height);
		
		rectMainMenuOptions=new Rect(0,rectMainMenuContinue.y+rectMainMenuContinue.height,mainOptions.width,mainOptions.height);
		rectMainMenuOptionsLabel=new Rect(rectMainMenuContinueLabel.x,rectMainMenuOptions.y,rectMainMenuOptions.width,rectMainMenuOptions.height);
		
		// The demo build adds a fourth row sized like the options row. The group height is the
		// bottom of the last row, centered vertically. Three 100-high rows give height 300 and y =
		// Screen.height/2 - 150; the demo's fourth row makes that 400 and -200.
		if (buildType==GameManager.BuildStyleType.demo)
		{
			rectMainMenuFull=new Rect(0,rectMainMenuOptions.y+rectMainMenuOptions.height,mainOptions.width,mainOptions.height);
			rectMainMenuFullLabel=new Rect(rectMainMenuContinueLabel.x,rectMainMenuFull.y,rectMainMenuOptions.width,rectMainMenuOptions.height);
			rectMainMenuGroup=new Rect(Screen.width/2-rectMainMenuNewGame.width/2f,
		                           Screen.height/2-(rectMainMenuFull.y+rectMainMenuFull.height)/2f,
		                           rectMainMenuNewGame.width,rectMainMenuFull.y+rectMainMenuFull.height);
		}
		else
		{
			rectMainMenuGroup=new Rect(Screen.width/2-rectMainMenuNewGame.width/2f,
		                           Screen.height/2-(rectMainMenuOptions.y+rectMainMenuOptions.height)/2f,
		                           rectMainMenuNewGame.width,rectMainMenuOptions.y+rectMainMenuOptions.height);
		}
		
		// Bottom-left corner area, reused as the back button on the credits, continue and new-game
		// screens.
		rectMainMenuCredits=new Rect(eW(25),Screen.height-eH(115),eW(180),eH(95));
		rectCreditsLabel=new Rect(Screen.width/2-eW(500)/2f,Screen.height/2-eH(400)/2f,eW(500),eH(400));
		
		
		
		// The options panel is centered on screen. The music group sits at its top-left, and the
		// sfx group mirrors it eW(20) from the right edge. The minus, plus and total rectangles
		// are relative to a sound group, so both groups reuse them.
		rectOptionsGroup=new Rect(Screen.width/2-optionsBackground.width/2,Screen.height/2-optionsBackground.height/2,optionsBackground.width,optionsBackground.height);
		rectOptionsBackground=new Rect(0,0,optionsBackground.width,optionsBackground.height);
		rectOptionsMusicGroup=new Rect(eW(20),eH(20),eW(265),eH(110));
		rectOptionsSfxGroup=new Rect(rectOptionsGroup.width-rectOptionsMusicGroup.width-eW(20),rectOptionsMusicGroup.y,rectOptionsMusicGroup.width,rectOptionsMusicGroup.height);
		rectOptionsMusicLabel=new Rect(0,0,rectOptionsMusicGroup.width,eH(20));
		rectOptionsMusicMinus=new Rect(0,rectOptionsMusicGroup.height-optionsMoreSound.height,optionsMoreSound.width,optionsMoreSound.height);
		rectOptionsMusicMore=new Rect(rectOptionsMusicGroup.width-optionsMinusSound.width,rectOptionsMusicMinus.y,optionsMinusSound.width,optionsMinusSound.height);
		// The percentage label spans the gap between the two buttons: it starts at the minus
		// button's width and ends at the plus button's x.
		rectOptionsMusicTotal=new Rect(rectOptionsMusicMinus.width,rectOptionsMusicMinus.y,rectOptionsMusicMore.x-rectOptionsMusicMinus.width,rectOptionsMusicMinus.height);
		
		// Social buttons sit eH(45) below the sound groups, right-aligned, the second eW(10) left
		// of the first. The language caption sits just above them with its button under the
		// caption. Confirm and cancel sit eW(40) either side of the panel center, eH(20) above the
		// bottom.
		rectOptionsTwitter=new Rect(rectOptionsGroup.width-eW(20)-optionsTwitter.width,rectOptionsSfxGroup.y+rectOptionsSfxGroup.height+eH(45),optionsTwitter.width,optionsTwitter.height);
		rectOptionsFacebook=new Rect(rectOptionsTwitter.x-optionsFacebook.width-eW(10),rectOptionsTwitter.y,optionsFacebook.width,optionsFacebook.height);
		rectOptionsChangeLanguage=new Rect(eW(20),rectOptionsTwitter.y-eH(25),eW(200),eH(25));
		rectOptionschangeLanguageButton=new Rect(rectOptionsChangeLanguage.x,rectOptionsChangeLanguage.y+rectOptionsChangeLanguage.height,optionsEnglishButton.width,optionsEnglishButton.height);
		rectOptionsConfirm=new Rect(rectOptionsGroup.width/2+eW(40),rectOptionsGroup.height-optionsConfirm.height-eH(20),optionsConfirm.width,optionsConfirm.height);
		rectOptionsCancel=new Rect(rectOptionsGroup.width/2-optionsCancel.width-eW(40),rectOptionsConfirm.y,optionsCancel.width,optionsCancel.height);
		
		/* Level Select Menu new Game*/
		rectLevelSelectBigArea=new Rect(0,0,Screen.width,Screen.height);
		// The strip is one screen width per level: three levels on a 1280-wide screen make it 3840
		// wide. Update moves its x to slide the pages.
		rectLevelSelectBig=new Rect(0,0,rectLevelSelectBigArea.width*levels.Length,rectLevelSelectBigArea.height);
		// The card is centered within a page, and its height is the background plus the start
		// button stacked beneath it.
		rectLevelSelectGroup=new Rect(rectLevelSelectBigArea.width/2f-selectBackground.width/2,
		                              rectLevelSelectBigArea.height/2f-(selectBackground.height+selectStartGame.height)/2,
		                              selectBackground.width,
		                              selectBackground.height+selectStartGame.height);
		rectLevelSelectGroupBackground=new Rect(0,0,selectBackground.width,selectBackground.height);
		rectLevelSelectGroupStartButton=new Rect(0,rectLevelSelectGroupBackground.height,selectStartGame.width,selectStartGame.height);
		// The arrows sit flush with the left and right screen edges, vertically centered.
		rectLevelSelectLeft=new Rect(0,Screen.height/2-selectLeftLevel.height/2,selectLeftLevel.width,selectLeftLevel.height);
		rectLevelSelectRight=new Rect(Screen.width-selectRightLevel.width,rectLevelSelectLeft.y,rectLevelSelectLeft.width,rectLevelSelectLeft.height);
		
		rectLevelSelectGroupLabel=new Rect(0,0,rectLevelSelectGroupBackground.width,eH(45));
		rectLevelSelectGroupImage=new Rect(rectLevelSelectGroup.width/2f-selectCityModal.width/2,rectLevelSelectGroupLabel.height,selectCityModal.width,selectCityModal.height);
		/* END new Level */
		
		/* Continue */
		rectContinueGroup=new Rect(Screen.width/2-continueBackground.width/2,0,continueBackground.width,continueBackground.height);
		rectContinueItemGroup=new Rect(0,0,continueBackground.width,continueBackground.height);
		rectContinueItemGroupBack=new Rect(0,0,rectContinueItemGroup.width,rectContinueItemGroup.height);
		rectContinueItemGroupLabel=new Rect(eW(115),0,rectContinueItemGroup.width,rectContinueItemGroup.height);
		rectContinueItemRemoveKey=new Rect(rectContinueItemGroup.width-continueRemoveGame.width-eW(5),rectContinueItemGroup.height/2f-continueRemoveGame.height/2,continueRemoveGame.width,continueRemoveGame.height);
		/* End continue */
		
		rectLoading=new Rect(Screen.width/2-eW(200)/2f,Screen.height/2-eH(150)/2f,eW(200),eH(150));
		#endregion
		
		#region Define FONT size
		// Runs only when TextureUtils reports that textures need fixing. sizes[0] goes to the
		// label and sizes[j] to customStyles[j-1]; for example {20,14,18} gives the label eH(20),
		// style 0 eH(14) and style 1 eH(18). Each skin needs at least sizes.Length-1 custom
		// styles.
		if (TextureUtils.needFixTexture && resizable.Length>0)
		{
			for (int i=0;i<resizable.Length;i++)
			{
				if (resizable[i].sizes.Length>0)
				{
					resizable[i].skin.label.fontSize=Mathf.RoundToInt(eH(resizable[i].sizes[0]));
					
					for (int j=1;j<resizable[i].sizes.Length;j++)
					{
						resizable[i].skin.customStyles[j-1].fontSize=Mathf.RoundToInt(eH(resizable[i].sizes[j]));
					}
				}
			}
		}
		#endregion
		
		menuState=MenuStateStatus.main;
	}
	
	// Update is called once per frame
	void Update()
	{
		// The slide runs only while the picker is shown. Mathf.Lerp covers deltaTime*15 of the
		// remaining distance each frame, which is about a quarter per frame at 60 frames per
		// second, so the motion eases out toward targetX.
		if (menuState==MenuStateStatus.new_game)
		{
			if (rectLevelSelectBig.x!=targetX)
			{
				rectLevelSelectBig.x=Mathf.Lerp(rectLevelSelectBig.x,targetX,Time.deltaTime*15);
			}
		}
	}
	
	void OnGUI()
	{
		// The backdrop and the first logo are drawn every frame in every state. Screen content is
		// skipped while any alert is queued, so its buttons cannot be clicked behind an alert.
		// Alerts are drawn last so they appear on top.
		GUI.depth=0;
		GUI.skin=skin;
		
		
		GUI.DrawTexture(rectAlertbackgroundGeral,background.texture,ScaleMode.ScaleAndCrop);
		
		GUI.DrawTexture(rectLogoCommanager,logoCommanager.texture);
		
		if (alerts.Count<1)
		{
			switch(menuState)
			{
				case MenuStateStatus.main:
					OnGUIMainMenu();
					break;
				case MenuStateStatus.credits:
					OnGUICredits();
					break;
				case MenuStateStatus.options:
					OnGUIOptions();
					break;
				case MenuStateStatus.new_game:
					OnGUINewGame();
					break;
				case MenuStateStatus.cont_game:
					OnGUIContinue();
					break;
				case MenuStateStatus.loading:
					OnGUILoading();
					break;
			}
		}
		
		// OnGUIAlerts switches GUI.skin to alertSkin; the skin assignment at the top of OnGUI
		// restores the menu skin on the next call.
		OnGUIAlerts();
	}
	
	void OnGUILoading()
	{
		GUI.Label(rectLoading,MainGame.locale.mainmenu.general.loading,GUI.skin.customStyles[1]);
	}
	
	void OnGUIMainMenu()
	{
		// Buttons are invisible (GUIContent.none) and laid over the drawn textures, and labels
		// come after them so the text shows on top. Every button result is taken before any is
		// handled, so all four are drawn even on the frame one is clicked.
		GUI.DrawTexture(rectLogoZenderix,logoZenderix.texture);
		GUI.BeginGroup(rectMainMenuGroup);
		
		GUI.DrawTexture(rectMainMenuNewGame,mainNewgame.texture);
		GUI.DrawTexture(rectMainMenuContinue,mainContinue.texture);
		GUI.DrawTexture(rectMainMenuOptions,mainOptions.texture);
		GUI.DrawTexture(rectMainMenuFull,mainFull.texture);
		
		bool btnNewGame=GUI.Button(rectMainMenuNewGame,GUIContent.none);
		bool btnContinue=GUI.Button(rectMainMenuContinue,GUIContent.none);
		bool btnOptions=GUI.Button(rectMainMenuOptions,GUIContent.none);
		bool btnFull=GUI.Button(rectMainMenuFull,GUIContent.none);
		
		GUI.Label(rectMainMenuNewGameLabel,MainGame.locale.mainmenu.general.new_game,GUI.skin.customStyles[0]);
		GUI.Label(rectMainMenuContinueLabel,MainGame.locale.mainmenu.general.continue_game,GUI.skin.customStyles[0]);
		GUI.Label(rectMainMenuOptionsLabel,MainGame.locale.mainmenu.general.options_game,GUI.skin.customStyles[0]);
		GUI.Label(rectMainMenuFullLabel,MainGame.locale.mainmenu.general.full_version,GUI.skin.customStyles[0]);
		
		if (btnNewGame)
		{
			// Resets the picker to the first page with no slide animation.
			targetX=0;
			indKey=0;
			rectLevelSelectBig.x=0;
			if (!haveSaves)
			{
				menuState=MenuStateStatus.new_game;
			}
			else
			{
				// With four or more saves, a warning is queued and the state moves to the continue
				// list, where a save can be removed. The list stays hidden until the alert is
				// dismissed.
				if (_saveManager.saveListData.saves!=null && _saveManager.saveListData.saves.Length>=4)
				{
					if(alerts.Count<1)
					{
						addAlert(MainGame.locale.mainmenu.alerts[1]);
						menuState=MenuStateStatus.cont_game;
					}
				}
				else if (_saveManager.saveListData.saves!=null && _saveManager.saveListData.saves.Length>0)
				{
					menuState=MenuStateStatus.new_game;
					slotToSave=_saveManager.saveListData.saves.Length;
				}
				else
				{
					menuState=MenuStateStatus.new_game;	
				}
			}
			
		}
		
		if (btnContinue)
		{
			// With no saves, a warning is queued instead of switching screens.
			if (haveSaves)
				menuState=MenuStateStatus.cont_game;
			else
			{
				if (alerts.Count<1)
				{
					addAlert(MainGame.locale.mainmenu.alerts[0]);
				}
			}
		}
		
		if (btnOptions)
		{
			menuState=MenuStateStatus.options;
			
			// Captures the current settings so the options Cancel button can restore them.
			oldLanguage=MainGame.defaultLocale;
			oldVolume=MainGame.defaultMusicVolume;
			oldSfx=MainGame.defaultSfxVolume;
			changed=false;
		}
		
		if (btnFull)
		{
			if (buildType==GameManager.BuildStyleType.demo)
			{
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.citygame");
			}
		}
		
		GUI.EndGroup();
		
		
		if (GUI.Button(rectMainMenuCredits,MainGame.locale.mainmenu.general.credits.ToUpper(),GUI.skin.customStyles[1]))
		{
			menuState=MenuStateStatus.credits;
		}
	}
	
	void OnGUICredits()
	{
		// A full-screen invisible button means a click anywhere returns to the main menu; the back
		// label only marks the spot.
		GUI.Label(rectCreditsLabel,MainGame.locale.mainmenu.credits.ToUpper(),GUI.skin.customStyles[2]);
		GUI.Label(rectMainMenuCredits,MainGame.locale.mainmenu.general.back.ToUpper(),GUI.skin.customStyles[1]);
		
		bool btnReset=GUI.Button(rectAlertbackgroundGeral,GUIContent.none);
		if (btnReset)
		{
			menuState=MenuStateStatus.main;
		}
	}
	
	void OnGUIOptions()
	{
		GUI.BeginGroup(rectOptionsGroup);
		
		GUI.DrawTexture(rectOptionsBackground,optionsBackground.texture);
		
		GUI.BeginGroup(rectOptionsMusicGroup);
		GUI.Label(rectOptionsMusicLabel,MainGame.locale.mainmenu.general.music,GUI.skin.customStyles[3]);
		// Volume moves in steps of 25 and is clamped to the range 0 to 100: 100+25 becomes 100,
		// and 0-25 becomes 0. Edits go straight into the MainGame statics.
		GUI.Label(rectOptionsMusicTotal,MainGame.defaultMusicVolume+"%",GUI.skin.customStyles[1]);
		GUI.DrawTexture(rectOptionsMusicMore,optionsMoreSound.texture);
		GUI.DrawTexture(rectOptionsMusicMinus,optionsMinusSound.texture);
		bool btnMoreMusic=GUI.Button(rectOptionsMusicMore,GUIContent.none);
		if (btnMoreMusic)
		{
			MainGame.defaultMusicVolume+=25;
			if(MainGame.defaultMusicVolume>100)
				MainGame.defaultMusicVolume=100;
		}
		
		bool btnMinusMusic=GUI.Button(rectOptionsMusicMinus,GUIContent.none);
		if (btnMinusMusic)
		{
			MainGame.defaultMusicVolume-=25;
			if(MainGame.defaultMusicVolume<0)
				MainGame.defaultMusicVolume=0;	
		}
		
		GUI.EndGroup();
		
		// The sfx group reuses the music rectangles, since those are relative to whichever group
		// is open.
		GUI.BeginGroup(rectOptionsSfxGroup);
		GUI.Label(rectOptionsMusicLabel,MainGame.locale.mainmenu.general.sfx,GUI.skin.customStyles[3]);
		GUI.Label(rectOptionsMusicTotal,MainGame.defaultSfxVolume+"%",GUI.skin.customStyles[1]);
		GUI.DrawTexture(rectOptionsMusicMore,optionsMoreSound.texture);
		GUI.DrawTexture(rectOptionsMusicMinus,optionsMinusSound.texture);
		bool btnMoreSfx=GUI.Button(rectOptionsMusicMore,GUIContent.none);
		bool btnMinusSfx=GUI.Button(rectOptionsMusicMinus,GUIContent.none);
		if (btnMoreSfx)
		{
			MainGame.defaultSfxVolume+=25;
			if(MainGame.defaultSfxVolume>100)
				MainGame.defaultSfxVolume=100;
		}
		
		if (btnMinusSfx)
		{
			MainGame.defaultSfxVolume-=25;
			if(MainGame.defaultSfxVolume<0)
				MainGame.defaultSfxVolume=0;	
		}
		
		GUI.EndGroup();
		
		GUI.DrawTexture(rectOptionsFacebook,optionsFacebook.texture);
		GUI.DrawTexture(rectOptionsTwitter,optionsTwitter.texture);
		bool btnFacebook=GUI.Button(rectOptionsFacebook,GUIContent.none);
		bool btnTwitter=GUI.Button(rectOptionsTwitter,GUIContent.none);
		
		if(btnFacebook)
		{
			Application.OpenURL("http://facebook.com/examplecitygame");
		}
		
		if (btnTwitter)
		{
			Application.OpenURL("http://twitter.com/examplestudio");
		}
					
		// The flag image follows defaultLocale as soon as it is toggled. Toggling turns pt_br into
		// en_us, and any other value into pt_br. loadLanguages is called only on Confirm.
		GUI.Label(rectOptionsChangeLanguage,MainGame.locale.mainmenu.general.language_change);
		if (MainGame.defaultLocale=="pt_br")
			GUI.DrawTexture(rectOptionschangeLanguageButton,optionsPortButton.texture);
		else
			GUI.DrawTexture(rectOptionschangeLanguageButton,optionsEnglishButton.texture);
		bool btnLanguage=GUI.Button(rectOptionschangeLanguageButton,GUIContent.none);
		if(btnLanguage)
		{
			MainGame.defaultLocale=MainGame.defaultLocale=="pt_br"?"en_us":"pt_br";
		}
		
		GUI.DrawTexture(rectOptionsConfirm,optionsConfirm.texture);
		GUI.DrawTexture(rectOptionsCancel,optionsCancel.texture);
		bool btnConfirm=GUI.Button(rectOptionsConfirm,MainGame.locale.mainmenu.general.confirm,GUI.skin.customStyles[4]);
		bool btnCancel=GUI.Button(rectOptionsCancel,MainGame.locale.mainmenu.general.cancel,GUI.skin.customStyles[4]);
		
		// Cancel restores the snapshot and does not call callSaveConfig. Confirm persists the
		// settings through callSaveConfig and then reloads the languages so the chosen locale
		// applies.
		if (btnCancel)
		{
			menuState=MenuStateStatus.main;
			MainGame.defaultMusicVolume=oldVolume;
			MainGame.defaultSfxVolume=oldSfx;
			MainGame.defaultLocale=oldLanguage;
		}
		if (btnConfirm)
		{
			menuState=MenuStateStatus.main;
			_saveManager.callSaveConfig();
			MainGame.loadLanguages();
		}
		
		GUI.EndGroup();
	}
	
	void OnGUIContinue()
	{
		// A missing or empty save list sends the player to the picker and clears haveSaves; this
		// is how the screen exits after the last save is deleted.
		if (!haveSaves || _saveManager.saveListData==null || _saveManager.saveListData.saves==null || _saveManager.saveListData.saves.Length<1)
		{
			menuState=MenuStateStatus.new_game;
			haveSaves=false;
			return;
		}
			
		// One row per save plus one for the start-new row. Two saves with 100-high rows give a
		// 300-high group centered at Screen.height/2 - 150.
		rectContinueGroup.height=rectContinueItemGroup.height*(_saveManager.saveListData.saves.Length+1);
		rectContinueGroup.y=Screen.height/2-rectContinueGroup.height/2f;
		
		GUI.BeginGroup(rectContinueGroup);
		
		for (int saveKey=0;saveKey<_saveManager.saveListData.saves.Length;saveKey++)
		{
			// Each row's y is its index times the row height inside the outer group.
			rectContinueItemGroup.y=rectContinueItemGroup.height*saveKey;
			GUI.BeginGroup(rectContinueItemGroup);
			
			GUI.DrawTexture(rectContinueItemGroupBack,continueBackground.texture);
			
			// With pt_br the date prints as day/month/year, otherwise as month/day/year. Only the
			// day is zero-padded, so day 5 prints as 05.
			if (MainGame.defaultLocale=="pt_br")
			{
				GUI.Label(rectContinueItemGroupLabel,MainGame.locale.mainmenu.levels[_saveManager.saveListData.saves[saveKey].level_id]+"\n$"+_saveManager.saveListData.saves[saveKey].money+" - "+(_saveManager.saveListData.saves[saveKey].day<10?"0":String.Empty)+_saveManager.saveListData.saves[saveKey].day+"/"+_saveManager.saveListData.saves[saveKey].month+"/"+_saveManager.saveListData.saves[saveKey].year,GUI.skin.customStyles[5]);
			}
			else
			{
				GUI.Label(rectContinueItemGroupLabel,MainGame.locale.mainmenu.levels[_saveManager.saveListData.saves[saveKey].level_id]+"\n$"+_saveManager.saveListData.saves[saveKey].money+" - "+_saveManager.saveListData.saves[saveKey].month+"/"+(_saveManager.saveListData.saves[saveKey].day<10?"0":String.Empty)+_saveManager.saveListData.saves[saveKey].day+"/"+_saveManager.saveListData.saves[saveKey].year,GUI.skin.customStyles[5]);
			}
			
			GUI.DrawTexture(rectContinueItemRemoveKey,continueRemoveGame.texture);
			bool btnRemoveLevel=GUI.Button(rectContinueItemRemoveKey,GUIContent.none);
			// The remove button queues a confirm alert whose confirm callback deletes the row at
			// deleteThisKey. Both open groups are closed before returning, so Begin/End stays
			// balanced and the rest of the list is not drawn this frame.
			if (btnRemoveLevel)
			{
				deleteThisKey=saveKey;
				Alert removeKey=new Alert(MainGame.locale.mainmenu.alerts[2],Alert.typeStyle.confirm);
				removeKey.clickedConfirm+=deleteLevelSaved;
				addAlert(removeKey);
				GUI.EndGroup();
				GUI.EndGroup();
				return;
			}
			
			// The row-wide load button is created after the remove button. A remove click returns
			// before reaching it, so that click does not also load the save.
			bool btnClicked=GUI.Button(rectContinueItemGroupBack,GUIContent.none);
			if (btnClicked)
			{
				loadThisLevelProgress(saveKey);
				//Load this save.
			}
			
			GUI.EndGroup();
		}
		
		// The start-new row appears only with fewer than four saves, matching the main-menu limit.
		// Its button uses outer-group coordinates because the row group has already been closed.
		// On click, the outer group is closed before returning.
		if (_saveManager.saveListData.saves.Length<4)
		{
			rectContinueItemGroup.y=rectContinueItemGroup.height*_saveManager.saveListData.saves.Length;
			GUI.BeginGroup(rectContinueItemGroup);
			GUI.DrawTexture(rectContinueItemGroupBack,continueStartGame.texture);
			GUI.Label(rectContinueItemGroupLabel,MainGame.locale.mainmenu.general.start_new_game,GUI.skin.customStyles[5]);
			
		
			GUI.EndGroup();
			
			if(GUI.Button(rectContinueItemGroup,GUIContent.none))
			{
				menuState=MenuStateStatus.new_game;
				GUI.EndGroup();
				return;
			}
		}
		
		GUI.EndGroup();
		
		
		GUI.Label(rectMainMenuCredits,MainGame.locale.mainmenu.general.back.ToUpper(),GUI.skin.customStyles[1]);
		bool btnBack=GUI.Button(rectMainMenuCredits,GUIContent.none);
		if (btnBack)
		{
			menuState=MenuStateStatus.main;
		}
	}
	
	/// <summary>
	/// Called from the confirm alert. With more than one save, it copies every entry except
	/// deleteThisKey into an array one shorter and removes the skipped entry's file by profile. For
	/// example, three saves with key 1 leave old entries 0 and 2. With a single save, it removes
	/// that file and sets saves to null, and OnGUIContinue then switches to the picker. Both paths
	/// write the list through callSaveList.
	/// </summary>
	void deleteLevelSaved()
	{
		SaveListStatement newList=_saveManager.saveListData;
		if (newList.saves.Length>1)
		{
			SaveListStatement followList=new SaveListStatement();
			followList.saves=new SaveListStatement.SaveItem[newList.saves.Length-1];
			int j=0;
			for (int i=0;i<newList.saves.Length;i++)
			{
				if (i==deleteThisKey)
				{
					_saveManager.removeSaveFile(newList.saves[i].profile);
				}
				else
				{
					followList.saves[j]=newList.saves[i];
					j++;
				}
			}
			
			_saveManager.saveListData=followList;
			_saveManager.callSaveList();
		}
		else
		{
			if (newList.saves.Length>0)
				_saveManager.removeSaveFile(newList.saves[0].profile);
			newList.saves=null;
			_saveManager.saveListData=newList;
			_saveManager.callSaveList();	
		}
	}
	
	/// <summary>
	/// Shows the loading label, then starts the coroutine by name with the row index.
	/// </summary>
	void loadThisLevelProgress(int saveId)
	{
		menuState=MenuStateStatus.loading;
		StartCoroutine("loadThisLevel",saveId);
	}
	
	System.Collections.IEnumerator loadThisLevel(int saveId)
	{
		// The half-second wait lets OnGUI draw the loading screen for a few frames before the
		// scene load.
		yield return new WaitForSeconds(0.5f);
		
		if (_saveManager.saveListData!=null && _saveManager.saveListData.saves!=null && _saveManager.saveListData.saves.Length>0)
		{
			// The slot and profile are stored in MainGame statics, which persist across
			// Application.LoadLevel into the loaded scene.
			MainGame.slotSaving=saveId;
			
			MainGame.setDefault();
			MainGame.profileSave=_saveManager.saveListData.saves[saveId].profile;
			
			Application.LoadLevel(_saveManager.saveListData.saves[saveId].level_name);
		}
	}
	
	void OnGUINewGame()
	{
		// All pages sit inside the strip group, so shifting rectLevelSelectBig.x slides them
		// together. Page i is offset by width times i, and each card's button uses page
		// coordinates.
		GUI.BeginGroup(rectLevelSelectBig);
		if (levels.Length>0)
		{
			rectLevelSelectBigArea.x=0;
			for (int i=0;i<levels.Length;i++)
			{
				rectLevelSelectBigArea.x=rectLevelSelectBigArea.width*i;
				GUI.BeginGroup(rectLevelSelectBigArea);
				
				
				GUI.BeginGroup(rectLevelSelectGroup);
				
				GUI.DrawTexture(rectLevelSelectGroupBackground,selectBackground.texture);
				GUI.DrawTexture(rectLevelSelectGroupStartButton,selectStartGame.texture);
				
				GUI.Label(rectLevelSelectGroupLabel,MainGame.locale.mainmenu.levels[levels[i].level_id],GUI.skin.customStyles[1]);
				GUI.DrawTexture(rectLevelSelectGroupImage,levels[i].level_image);
				
				GUI.Label(rectLevelSelectGroupStartButton,MainGame.locale.mainmenu.general.start_new_game,GUI.skin.customStyles[1]);
				
				GUI.EndGroup();
				
				bool btnClick=GUI.Button(rectLevelSelectGroup,GUIContent.none);
				
				if(btnClick)
				{
					StartGameLevelProgress(i);
				}
				
				GUI.EndGroup();
			}
		}
		
		GUI.EndGroup();
		
		
		// The left arrow shows only past the first page and the right arrow only before the last.
		// Left adds a page width to targetX and right subtracts one. For example, with three
		// levels on a 1280-wide screen, pressing right on page 0 gives indKey 1 and targetX -1280.
		if (indKey>0)
		{
			GUI.DrawTexture(rectLevelSelectLeft,selectLeftLevel.texture);
			bool btnLeft=GUI.Button(rectLevelSelectLeft,GUIContent.none);
			if (btnLeft)
			{
				indKey--;
				targetX+=rectLevelSelectBigArea.width;
			}
		}
		
		if (indKey<levels.Length-1)
		{
			GUI.DrawTexture(rectLevelSelectRight,selectRightLevel.texture);
			bool btnRight=GUI.Button(rectLevelSelectRight,GUIContent.none);
			if (btnRight)
			{
				indKey++;
				targetX-=rectLevelSelectBigArea.width;
			}
		}
		
		GUI.Label(rectMainMenuCredits,MainGame.locale.mainmenu.general.back.ToUpper(),GUI.skin.customStyles[1]);
		bool btnBack=GUI.Button(rectMainMenuCredits,GUIContent.none);
		if (btnBack)
		{
			menuState=MenuStateStatus.main;
		}
	}
	
	/// <summary>
	/// Switches to the loading label and starts the new-game coroutine with the picked level's
	/// index.
	/// </summary>
	void StartGameLevelProgress(int levelKey)
	{
		menuState=MenuStateStatus.loading;
		StartCoroutine("StartGameLevel",levelKey);
	}
	
	System.Collections.IEnumerator StartGameLevel(int levelkey)
	{
		yield return new WaitForSeconds(0.5f);
		
		MainGame.setDefault();
		SaveListStatement newList=_saveManager.saveListData;
		
		// The profile is a fresh GUID plus a fixed suffix, so every new game gets a distinct
		// profile name.
		string inProfile=System.Guid.NewGuid().ToString();
		inProfile+="_commanager";
		
		// The existing list is copied into an array one longer, and the new entry goes at the end:
		// two saves give an array of three and slot 2. The entry's date and money are read after
		// setDefault has run. The list is written before the scene loads so the continue screen
		// will show it.
		if (newList!=null && newList.saves!=null && newList.saves.Length>0)
		{
			SaveListStatement followList=new SaveListStatement();
			
			followList.saves=new SaveListStatement.SaveItem[newList.saves.Length+1];
			
			for (int i=0;i<newList.saves.Length;i++)
			{
				followList.saves[i]=newList.saves[i];
			}
			
			slotToSave=followList.saves.Length-1;
			
			MainGame.slotSaving=slotToSave;
			
			followList.saves[slotToSave].day=TimerManager.day;
			followList.saves[slotToSave].month=TimerManager.month;
			followList.saves[slotToSave].year=TimerManager.year;
			followList.saves[slotToSave].money=MainGame.globalMoney;
			followList.saves[slotToSave].level_id=levels[levelkey].level_id;
			followList.saves[slotToSave].level_name=levels[levelkey].level_name;
			followList.saves[slotToSave].profile=inProfile;
			
			MainGame.profileSave=inProfile;
			
			_saveManager.saveListData=followList;
			
			
			_saveManager.callSaveList();
			
			Application.LoadLevel(levels[levelkey].level_name);
		}
		else
		{
			// With no list or an empty one, a fresh list is built holding the new entry alone at
			// slot 0.
			newList=new SaveListStatement();
			slotToSave=0;
			MainGame.slotSaving=slotToSave;
			
			newList.saves=new SaveListStatement.SaveItem[1];
			
			
			newList.saves[slotToSave].day=TimerManager.day;
			newList.saves[slotToSave].month=TimerManager.month;
			newList.saves[slotToSave].year=TimerManager.year;
			newList.saves[slotToSave].money=MainGame.globalMoney;
			newList.saves[slotToSave].level_id=levels[levelkey].level_id;
			newList.saves[slotToSave].level_name=levels[levelkey].level_name;
			newList.saves[slotToSave].profile=inProfile;
			
			MainGame.profileSave=inProfile;
			
			_saveManager.saveListData=newList;
			
			_saveManager.callSaveList();

			Application.LoadLevel(levels[levelkey].level_name);
		}
	}
	
	/// <summary>
	/// Only alerts[0] is drawn and handled; later alerts wait their turn in the queue.
	/// </summary>
	void OnGUIAlerts()
	{
		GUI.skin=alertSkin;
		GUI.depth=5;
		
		if (alerts.Count>0)
		{
			GUI.skin=alertSkin;
			GUI.DrawTexture(rectAlertbackgroundGeral,alertBackgroundGlobal.texture);
			
			GUI.BeginGroup(rectAlertGroup);
			// A warning shows a single OK button that dequeues it. A confirm alert shows yes and
			// no buttons, with their labels drawn on top of the images.
			if (alerts[0].type==Alert.typeStyle.warning)
			{
				GUI.DrawTexture(rectAlertBackground,alertBackground.texture);
				
				GUI.Label(rectAlertTitle,MainGame.locale.gameplay.menus.general.alert.ToUpper(),GUI.skin.customStyles[0]);
				GUI.Label(rectAlertContent,alerts[0].message);
				
				GUI.DrawTexture(rectAlertOkButton,alertOk.texture);
				bool btnOk=GUI.Button(rectAlertOkButton,GUIContent.none);
				if (btnOk)
				{
					alerts.RemoveAt(0);
				}
			}
			else if (alerts[0].type==Alert.typeStyle.confirm)
			{
				GUI.DrawTexture(rectAlertBackground,alertBackground.texture);
				
				GUI.Label(rectAlertTitle,MainGame.locale.gameplay.menus.general.alert.ToUpper(),GUI.skin.customStyles[0]);
				GUI.Label(rectAlertContent,alerts[0].message);
				
				GUI.DrawTexture(rectAlertYesButton,alertConfirm.texture);
				GUI.DrawTexture(rectAlertNoButton,alertCancel.texture);
				bool btnCancel=GUI.Button(rectAlertNoButton,GUIContent.none);
				bool btnConfirm=GUI.Button(rectAlertYesButton,GUIContent.none);
				GUI.Label(rectAlertYesButton,MainGame.locale.gameplay.menus.general.yes,GUI.skin.customStyles[1]);
				GUI.Label(rectAlertNoButton,MainGame.locale.gameplay.menus.general.no,GUI.skin.customStyles[1]);
				
				if (btnCancel)
				{
					alerts.RemoveAt(0);
				}
				
				if (btnConfirm)
				{
					// exec runs before the alert is removed, which triggers clickedConfirm
					// handlers such as deleteLevelSaved. Pressing no dequeues the alert without
					// calling exec.
					alerts[0].exec();
					alerts.RemoveAt(0);
				}
			}
			GUI.EndGroup();
		}
	}
	
	/// <summary>
	/// Wraps the text in an Alert built from the message alone; its type decides how OnGUIAlerts
	/// renders it.
	/// </summary>
	public void addAlert(string alertContent)
	{
		alerts.Add(new Alert(alertContent));
	}
	
	public void addAlert(Alert alertContent)
	{
		alerts.Add(alertContent);
	}

    /// <summary>
    /// Every layout offset passes through eW and eH, which hand design-space values to TextureUtils
    /// for scaling to the current screen.
    /// </summary>
    public float eW(float v) {
        return TextureUtils.eW(v);
    }

    public float eH(float v) {
        return TextureUtils.eH(v);
    }
}
