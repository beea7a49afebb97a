/*
 * Builds the main scene entirely in code and hands it to Player. Build creates the camera,
 * GameManager, the map with one child per district, the menus canvas, the popups canvas, the
 * tutorial canvas, and then MainController. Components get their private serialized references
 * through Set chains that name each field as a string, so renaming a field such as
 * FoldersPanelUI's _districtFolder means renaming it here too. The helpers at the end make named
 * children, inactive templates and screens, and buttons and labels on their own children.
 */
using System;
using DialogueSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// The start: builds the main scene in code, with its references set as Unity's loader sets them,
/// and runs it in the player on typed commands. Art is blank: placeholder sprites named after what
/// they stand for.
/// </summary>
public static class MainScene
{
    public static void Main(string[] args)
    {
        // Build is passed as a method for Player to call itself; Run then reads commands from
        // standard input and writes to standard output.
        Player.LoadScene(Build);
        Player.Run(Console.In, Console.Out);
    }

    #region Scene

    public static void Build()
    {
        GameObject cameraObject = new GameObject("Main Camera");
        Camera camera = cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<CameraOrtographicFit>();
        // The raycaster sits on the camera and is also handed to MapManager as its
        // _mapInputSystem.
        Physics2DRaycaster mapInput = cameraObject.AddComponent<Physics2DRaycaster>();

        GameObject manager = new GameObject("GameManager");
        GameManager gameManager = manager.AddComponent<GameManager>();

        GameObject map = new GameObject("Map");
        MapManager mapManager = map.AddComponent<MapManager>().Set("_mapInputSystem", mapInput);
        // One blank sprite per FactionIndex member, in the enum's order.
        Sprite[] factionSprites = { Blank("None"), Blank("Player"), Blank("Rebels") };
        // The loop stops before MAX_COUNT, so ten districts are made and NONE gets no child. Each
        // child and its sprite are named after the enum member, e.g. HIGHTOWER.
        for (DistrictIndex index = DistrictIndex.CHONP; index < DistrictIndex.MAX_COUNT; index++)
        {
            GameObject district = Child(map.transform, index.ToString());
            district.AddComponent<SpriteRenderer>().sprite = Blank(index.ToString());
            district.AddComponent<DistrictSpriteButton>().Set("_factionSprite", factionSprites);
            district.AddComponent<BoundTooltipTrigger>();
        }
        // Clouds are added after the ten districts, so they are the map's last child.
        GameObject clouds = Child(map.transform, "Clouds");
        clouds.AddComponent<SpriteRenderer>().sprite = Blank("Clouds");
        TranslateSampler drift = clouds.AddComponent<TranslateSampler>();
        drift.translationAxis = Vector3.right;
        drift.speed = 0.1f;

        gameManager.GameCamera = camera;
        // The AIAgent shares the GameManager's GameObject.
        gameManager.Set("_aiAgent", manager.AddComponent<AIAgent>()).Set("_map", mapManager);

        BuildCanvas();
        BuildPopups();

        // Tutorials get their own Canvas; the panel starts inactive and holds a title, a body and
        // a close button.
        GameObject tutorials = new GameObject("TutorialManager");
        tutorials.AddComponent<Canvas>();
        GameObject tutorialPanel = Child(tutorials.transform, "TutorialPanel", false);
        tutorialPanel.AddComponent<Image>();
        tutorials.AddComponent<TutorialManager>().Set("_tutorialPanel", tutorialPanel).Set("_title", Label(tutorialPanel, "Title"))
            .Set("_body", Label(tutorialPanel, "Body")).Set("_closeButton", Press(tutorialPanel, "Close"));

        // MainController is created last, when every other object of the scene already exists.
        new GameObject("MainController").AddComponent<MainController>();
    }

    private static void BuildCanvas()
    {
        // MenusController lives on the canvas root and is handed the Canvas and GraphicRaycaster
        // added beside it.
        GameObject canvas = new GameObject("Canvas");
        MenusController menus = canvas.AddComponent<MenusController>()
            .Set("_canvas", canvas.AddComponent<Canvas>()).Set("_canvasRaycaster", canvas.AddComponent<GraphicRaycaster>());

        SymelinLoadingPanelUI loading = Screen<SymelinLoadingPanelUI>(canvas, "LoadingPanel");
        // Screen already gave the panel an Image, which GetComponent fetches here as its
        // background.
        menus.Set("_symelinLoadingPanel", loading.Set("_backgroundColorTarget", Color.black).Set("_background", loading.GetComponent<Image>())
            .Set("_canvasGroup", loading.gameObject.AddComponent<CanvasGroup>()).Set("_skipButton", Press(loading, "Skip")));

        WarningPanelUI warning = Screen<WarningPanelUI>(canvas, "WarningPanel");
        menus.Set("_warningPanel", warning.Set("_canvasGroup", warning.gameObject.AddComponent<CanvasGroup>()).Set("_skipButton", Press(warning, "Skip")));

        menus.Set("_mainBackground", Screen<ShowHideUI>(canvas, "MainBackground"));

        MainPanelUI mainPanel = Screen<MainPanelUI>(canvas, "MainPanel");
        menus.Set("_mainPanel", mainPanel.Set("_continueButton", Press(mainPanel, "Continue")).Set("_newGameButton", Press(mainPanel, "NewGame"))
            .Set("_optionsButton", Press(mainPanel, "Options")).Set("_exitButton", Press(mainPanel, "Exit")));

        NewGamePanelUI newGame = Screen<NewGamePanelUI>(canvas, "NewGamePanel");
        GameObject slides = Child(newGame.transform, "Slides");
        RectTransform slidesRect = slides.AddComponent<RectTransform>();
        // Three slides go under Content, which the scroll snap moves inside the Slides rect, its
        // snapping target.
        RectTransform content = Child(slidesRect, "Content").AddComponent<RectTransform>();
        for (int i = 1; i <= 3; i++)
        {
            GameObject slide = Child(content, "Slide " + i);
            slide.AddComponent<RectTransform>();
            slide.AddComponent<Image>().sprite = Blank("Slide " + i);
        }
        SimpleScrollSnap scrollSnap = slides.AddComponent<SimpleScrollSnap>();
        scrollSnap.scrollPanel = content;
        scrollSnap.snappingTarget = slidesRect;
        scrollSnap.forceElementsDistance = true;
        scrollSnap.elementsDistance = 1024;
        scrollSnap.direction = Scrollbar.Direction.LeftToRight;
        menus.Set("_newGamePanel", newGame.Set("_scrollSnap", scrollSnap).Set("_skipButton", Press(newGame, "Skip")));

        // Game over, like loading and warning, gets a CanvasGroup and a Skip button.
        GameOverPanelUI gameOver = Screen<GameOverPanelUI>(canvas, "GameOverPanel");
        menus.Set("_gameOverPanel", gameOver.Set("_canvasGroup", gameOver.gameObject.AddComponent<CanvasGroup>()).Set("_skipButton", Press(gameOver, "Skip")));

        ShowHideUI bottomBar = Screen<ShowHideUI>(canvas, "BottomBar");
        // The buttons and TurnControl are children of BottomBar, yet they are set as fields of
        // MenusController; the day and month labels belong to TurnControl.
        GameObject turnControl = Child(bottomBar.transform, "TurnControl");
        menus.Set("_bottomBar", bottomBar).Set("_pauseButton", Press(bottomBar, "PauseButton")).Set("_warrantButton", Press(bottomBar, "WarrantButton"))
            .Set("_finishTurnButton", Press(bottomBar, "FinishTurnButton"))
            .Set("_turnControl", turnControl.AddComponent<TurnControlUI>().Set("_calendarDayText", Label(turnControl, "Day")).Set("_calendarMonthText", Label(turnControl, "Month")));

        menus.Set("_reportPanel", Screen<ReportPanelUI>(canvas, "ReportPanel"));

        WarrantSelectionUI selection = Screen<WarrantSelectionUI>(canvas, "WarrantSelection");
        // WarrantSelectionUI takes its buttons through public fields, not Set.
        selection.investigateButton = Press(selection, "Investigate");
        selection.interrogateButton = Press(selection, "Interrogate");
        selection.captureButton = Press(selection, "Capture");
        selection.repressionButton = Press(selection, "Repression");
        selection.workRepressionButton = Press(selection, "WorkRepression");
        selection.propagandaButton = Press(selection, "Propaganda");
        selection.cancelButton = Press(selection, "Cancel");
        menus.Set("_warrantSelection", selection);

        // The pause panel mirrors the main panel, with Resume in place of Continue.
        PausePanelUI pause = Screen<PausePanelUI>(canvas, "PausePanel");
        menus.Set("_pausePanel", pause.Set("_resumeButton", Press(pause, "Resume")).Set("_newGameButton", Press(pause, "NewGame"))
            .Set("_optionsButton", Press(pause, "Options")).Set("_exitButton", Press(pause, "Exit")));

        menus.Set("_foldersPanel", BuildFolders(Screen<FoldersPanelUI>(canvas, "FoldersPanel")));

        // The warrant row template is inactive and has no parent. Its Delete button starts
        // inactive, and the Toggle sits on the row itself.
        GameObject entry = Prefab("WarrantEntry");
        Button delete = Press(entry, "Delete");
        delete.gameObject.SetActive(false);
        entry.AddComponent<WarrantListEntryUI>().Set("_toggle", entry.AddComponent<Toggle>()).Set("_deleteButton", delete);
        menus.Set("_warrantList", Screen<WarrantListUI>(canvas, "WarrantList").Set("_prefabElementUI", entry));

        // The generator pool is a plain active child, not a Screen, and holds three card
        // templates; only the capture card gets a suspect dropdown and a portrait.
        GameObject generator = Child(canvas.transform, "WarrantGeneratorPool");
        menus.Set("_warrantGeneratorPool", generator.AddComponent<WarrantGeneratorPoolUI>()
            .Set("_prefabWarrantInfluence", WarrantPrefab("InfluenceWarrant", "Influence warrant", false))
            .Set("_prefabWarrantInvestigate", WarrantPrefab("InvestigateWarrant", "Investigation warrant", false))
            .Set("_prefabWarrantCapture", WarrantPrefab("CaptureWarrant", "Capture warrant", true)));
    }

    private static FoldersPanelUI BuildFolders(FoldersPanelUI folders)
    {
        // The district folder and the suspect folder below are both created active;
        // FoldersPanelUI's Start then switches to the district one.
        GameObject district = Child(folders.transform, "DistrictFolder");
        district.AddComponent<Image>();
        // The social class template carries a Text, an Image and a tooltip trigger for
        // TextEntryUI, matching the text, sprite and tooltip that FoldersPanelUI sets on each row.
        GameObject socialClass = Prefab("SocialClass");
        socialClass.AddComponent<TextEntryUI>().Set("_text", socialClass.AddComponent<Text>()).Set("_image", socialClass.AddComponent<Image>())
            .Set("_tooltip", socialClass.AddComponent<BoundTooltipTrigger>());
        GameObject suspectEntry = Prefab("SuspectEntry");
        suspectEntry.AddComponent<TextEntryUI>().Set("_text", suspectEntry.AddComponent<Text>());
        // The Button is needed because FoldersPanelUI wires each new suspect row through
        // GetComponent<Button>().
        suspectEntry.AddComponent<Button>();
        folders.Set("_districtFolder", district).Set("_districtName", Label(district, "Name")).Set("_districtDescription", Label(district, "Description"))
            .Set("_districtController", Label(district, "Controller")).Set("_districtInfluence", Label(district, "Influence"))
            .Set("_districtSuspects", Label(district, "Suspects")).Set("_districtPrisoners", Label(district, "Prisoners"))
            .Set("_socialClassesRoot", Child(district.transform, "SocialClasses").transform).Set("_prefabSocialClass", socialClass)
            .Set("_suspectListRoot", Child(district.transform, "SuspectList").transform).Set("_prefabSuspectEntry", suspectEntry);

        GameObject suspect = Child(folders.transform, "SuspectFolder");
        suspect.AddComponent<Image>();
        return folders.Set("_suspectFolder", suspect).Set("_suspectPortrait", Portrait(suspect)).Set("_suspectName", Label(suspect, "Name"))
            .Set("_suspectProfession", Label(suspect, "Profession")).Set("_suspectStatus", Label(suspect, "Status"));
    }

    private static void BuildPopups()
    {
        // Popups get a Canvas of their own, apart from the menus canvas.
        GameObject popups = new GameObject("Popups");
        popups.AddComponent<Canvas>();
        ConfirmPopup confirm = Screen<ConfirmPopup>(popups, "ConfirmPopup");
        confirm.Set("_title", Label(confirm, "Title")).Set("_message", Label(confirm, "Message"))
            .Set("_confirmButton", Press(confirm, "Confirm")).Set("_cancelButton", Press(confirm, "Cancel"));
        OptionsPopup options = Screen<OptionsPopup>(popups, "OptionsPopup");
        options.Set("_soundToggle", Child(options.transform, "Sound").AddComponent<Toggle>()).Set("_soundVolume", Child(options.transform, "SoundVolume").AddComponent<Slider>())
            .Set("_musicToggle", Child(options.transform, "Music").AddComponent<Toggle>()).Set("_musicVolume", Child(options.transform, "MusicVolume").AddComponent<Slider>())
            .Set("_tutorialToggle", Child(options.transform, "Tutorial").AddComponent<Toggle>()).Set("_closeButton", Press(options, "Close"));
        popups.AddComponent<PopupsController>().Set("_confirmPopup", confirm).Set("_optionsPopup", options);
    }

    /// <summary>
    /// A warrant card; the capture card also names a suspect and shows the portrait.
    /// </summary>
    private static GameObject WarrantPrefab(string name, string court, bool capture)
    {
        // Built inactive by Prefab, with no parent. The court argument fills the Court label, and
        // the Commissar label reads "Commissar".
        GameObject card = Prefab(name);
        card.AddComponent<Image>();
        WarrantInfoUI warrant = card.AddComponent<WarrantInfoUI>();
        GameObject signature = Child(card.transform, "Signature");
        signature.AddComponent<Image>();
        GameObject stamp = Child(card.transform, "Stamp");
        stamp.AddComponent<Image>();
        warrant.Set("_courtText", Label(card, "Court", court)).Set("_officerName", Label(card, "Officer")).Set("_kommissarName", Label(card, "Commissar", "Commissar"))
            .Set("_districtDropdown", Child(card.transform, "Districts").AddComponent<Dropdown>())
            .Set("_signButton", Press(card, "Sign")).Set("_sign", signature).Set("_sealButton", Press(card, "Seal")).Set("_seal", stamp).Set("_sendButton", Press(card, "Send"));
        if (capture)
        {
            warrant.Set("_suspectsDropdown", Child(card.transform, "Suspects").AddComponent<Dropdown>()).Set("_suspectPortrait", Portrait(card));
        }
        return card;
    }

    /// <summary>
    /// Gender roots Man and Woman, each with its feature roots and their blank variants.
    /// </summary>
    private static SuspectPortraitUI Portrait(GameObject parent)
    {
        // Portrait is a child of the parent, with its own Image as background and a Button on the
        // same object.
        GameObject portrait = Child(parent.transform, "Portrait");
        SuspectPortraitUI portraitUI = portrait.AddComponent<SuspectPortraitUI>().Set("_background", portrait.AddComponent<Image>())
            .Set("_backgroundButton", portrait.AddComponent<Button>());
        GameObject[] genders = { Child(portrait.transform, "Man", false), Child(portrait.transform, "Woman", false) };
        portraitUI.Set("_GenderRoot", genders);
        foreach (GameObject gender in genders)
        {
            foreach (string feature in new[] { "Body", "Hair", "Eyes", "Nose", "Mouth", "Ears" })
            {
                GameObject root = Child(gender.transform, feature);
                // Variants per feature are Body 2, Ears 1 and 4 for the rest, so each gender has
                // 19 images and a portrait has 38.
                int variants = feature == "Body" ? 2 : feature == "Ears" ? 1 : 4;
                for (int i = 1; i <= variants; i++)
                {
                    // Sprite names join gender, feature and number, e.g. "Woman Eyes 3".
                    Child(root.transform, feature + " " + i).AddComponent<Image>().sprite = Blank(gender.name + " " + feature + " " + i);
                }
                // Each of the twelve gender and feature pairs names one field, e.g. "_ManHairRoot"
                // or "_WomanEarsRoot".
                portraitUI.Set("_" + gender.name + feature + "Root", root.transform);
            }
        }
        return portraitUI;
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Carries only a name.
    /// </summary>
    private static Sprite Blank(string name)
    {
        return new Sprite { name = name };
    }

    private static GameObject Child(Transform parent, string name, bool active = true)
    {
        // SetParent with worldPositionStays false keeps the child's local position, rotation and
        // scale as created, rather than adjusting them to keep its world placement.
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent, false);
        // Passing active false is used for screens and for hidden roots such as the gender roots.
        child.SetActive(active);
        return child;
    }

    private static GameObject Prefab(string name)
    {
        // Unlike Child, it has no parent, so a template sits under no canvas.
        GameObject prefab = new GameObject(name);
        prefab.SetActive(false);
        return prefab;
    }

    /// <summary>
    /// A screen under the canvas: inactive until shown.
    /// </summary>
    private static T Screen<T>(GameObject canvas, string name) where T : Component
    {
        // Every screen starts inactive and gets an Image before T, so calls like the loading
        // panel's GetComponent<Image>() find one.
        GameObject screen = Child(canvas.transform, name, false);
        screen.AddComponent<Image>();
        return screen.AddComponent<T>();
    }

    private static Button Press(Component parent, string name)
    {
        // The Component overloads forward to the GameObject ones, so callers can pass either a
        // screen component or a raw GameObject.
        return Press(parent.gameObject, name);
    }

    private static Button Press(GameObject parent, string name)
    {
        return Child(parent.transform, name).AddComponent<Button>();
    }

    private static Text Label(Component parent, string name, string text = "")
    {
        return Label(parent.gameObject, name, text);
    }

    private static Text Label(GameObject parent, string name, string text = "")
    {
        // The label text defaults to empty; WarrantPrefab passes the Court and Commissar texts.
        Text label = Child(parent.transform, name).AddComponent<Text>();
        label.text = text;
        return label;
    }

    #endregion
}
