/*
 * Runs the title menu. Awake scales the GUI elements to the screen and loads stored option values
 * into the sliders and toggles, Start hands over the black screen from the Returner object, and
 * Update fades the menu in and then handles keyboard and mouse selection, the options panel, the
 * credits and the purchase prompt. The selection is a 1-based index into selectGUI, with 0 meaning
 * nothing is selected, and Ships_Button instances report hover and presses through ShipsMouseEvent
 * and ShipsMouseDown. Confirming an item flashes it ten times, shows the black screen and then
 * asks the Returner to load the matching scene.
 */
using System;
using UnityEngine;

[Serializable]
public class Ships_Title : MonoBehaviour {
    public GUITexture[] guis;

    //UI control
    public Ships_Button[] selectGUI;

    //===Option
    public Ships_OptionDrag[] options;
    public GUITexture optionPenal;
    public GUITexture[] optionBars;
    public Ships_Button optionClose;
    public Ships_Button controlMode;
    public Ships_Button gameQuality;

    public Color normalColor;
    public Color selectColor;
    public Color confirmColor;
    /// <summary>
    /// Axis and button name used for menu navigation; InitializeTitle falls back to Vertical when
    /// it is left empty.
    /// </summary>
    public String axisUse = String.Empty;

    public GUITexture logo;

    //===Credit
    public Ships_Button credits;
    private bool doCredits;

    //===Message
    public GUIText displayText;
    public Ships_Button[] goToShop;

    public Ships_Button closeBut;

    private bool initialized;
    /// <summary>
    /// Shared alpha of the title elements, raised during the fade-in and capped at 0.5.
    /// </summary>
    private float aplhaValue;

    //the start of all title related GUI set
    private bool started;

    private GUITexture blackScreen;

    //currently selected element
    private int selectNum;

    //UI selected effect
    private float colorTimer;
    /// <summary>
    /// Sine of colorTimer in half turns: 0 at timer 0, 1 at timer 0.5 and back to 0 at timer 1.
    /// </summary>
    private float colorShift;

    //confirmed selection
    private bool confirm;

    //mouse clicked on selected gui
    private bool clicked;

    //button color shifting speed
    private float timerSpeed = 0.5f;

    //selected element flashed times
    private int flashed;

    /// <summary>
    /// True while the options panel is open; the menu selection is held at 0 during that time.
    /// </summary>
    private bool useOption;

    /// <summary>
    /// Pixel scale from a reference resolution to the screen; Awake recomputes it between the two
    /// groups of resized elements.
    /// </summary>
    private float scaleRatios;

    public void Awake() {
        AudioListener.volume = PlayerPrefs.GetFloat("SoundVolume");

        PlayerPrefs.SetInt("DayTime", 0);

        //zero the fog effect
        PlayerPrefs.SetInt("UseFog", 0);

        // Below the 16:9 aspect the width sets the scale, otherwise the height; on a 1280x1024
        // screen the ratio is 1280 / 1920 ≈ 0.667.
        if(Camera.main.aspect < 1.77777779f) {
            scaleRatios = Screen.width / 1920.0f;
        } else {
            scaleRatios = Screen.height / 1080.0f;
        }

        // These four elements use the 1920x1080 reference; everything resized after the recompute
        // below uses 1366x768.
        ResizeGUI(guis[2]);
        displayText.fontSize = (int)(displayText.fontSize * scaleRatios);
        displayText.text = "At least purchase one item to unlock free mode.\nGo to Shop now?";

        ResizeGUI(goToShop[0].guiTexture);
        ResizeGUI(goToShop[1].guiTexture);

        if(closeBut != null) ResizeGUI(closeBut.guiTexture);

        // 1.77864587 is 1366 / 768, the aspect of the second reference size.
        if(Camera.main.aspect < 1.77864587f) {
            scaleRatios = Screen.width / 1366.0f;
        } else {
            scaleRatios = Screen.height / 768.0f;
        }

        // Awake is called on the credits button directly, then its texture is stretched to cover
        // the whole screen plus two pixels each way, and it is hidden.
        credits.Awake();
        Rect _pixeInset = credits.guiTexture.pixelInset;
        _pixeInset.width = Screen.width + 2.0f;
        credits.guiTexture.pixelInset = _pixeInset;

        _pixeInset = credits.guiTexture.pixelInset;
        _pixeInset.height = Screen.height + 2.0f;
        credits.guiTexture.pixelInset = _pixeInset;

        credits.gameObject.SetActive(false);

        ResizeGUI(optionPenal);

        ResizeGUI(options[0].guiTexture);
        ResizeGUI(options[1].guiTexture);
        ResizeGUI(options[2].guiTexture);
        ResizeGUI(optionBars[0]);
        ResizeGUI(optionBars[1]);
        ResizeGUI(optionBars[2]);
        ResizeGUI(optionClose.guiTexture);
        ResizeGUI(gameQuality.guiTexture);
        ResizeGUI(controlMode.guiTexture);

        // All three sliders share one track range, from the left edge of the first bar to its
        // right edge minus the knob width, so the knob stays inside the bar.
        options[2].maxValue = options[1].maxValue = options[0].maxValue = optionBars[0].pixelInset.x + optionBars[0].pixelInset.width - options[0].guiTexture.pixelInset.width;
        options[2].minValue = options[1].minValue = options[0].minValue = optionBars[0].pixelInset.x;

        // Camera sensitivity spans 0.2 to 2.0 across the track: a stored 1.1 gives (1.1 - 0.2) /
        // 1.8 = 0.5, the middle of the track. Update writes it back with the inverse, dragValue *
        // 1.8 + 0.2.
        float _startPoint = (PlayerPrefs.GetFloat("CamSen") - 0.2f) / 1.8f * (options[0].maxValue - options[0].minValue) + options[0].minValue;
        _pixeInset = options[0].guiTexture.pixelInset;
        _pixeInset.x = _startPoint;
        options[0].guiTexture.pixelInset = _pixeInset;

        _startPoint = (PlayerPrefs.GetFloat("SoundVolume")) * (options[0].maxValue - options[0].minValue) + options[0].minValue;
        _pixeInset = options[1].guiTexture.pixelInset;
        _pixeInset.x = _startPoint;
        options[1].guiTexture.pixelInset = _pixeInset;

        // Sea density is an integer from 0 to 8, mapped onto the track in eighths.
        _startPoint = (PlayerPrefs.GetInt("SeaDensityLevel") / 8.0f) * (options[0].maxValue - options[0].minValue) + options[0].minValue;
        _pixeInset = options[2].guiTexture.pixelInset;
        _pixeInset.x = _startPoint;
        options[2].guiTexture.pixelInset = _pixeInset;

        controlMode.SetTexture(PlayerPrefs.GetInt("UseSteer"));
        // Any stored quality other than 0 shows the second texture.
        gameQuality.SetTexture(PlayerPrefs.GetInt("GameQuality") == 0 ? 0 : 1);
        optionPenal.gameObject.SetActive(false);

        for(int i = 0; i < selectGUI.Length; i++) {
            ResizeGUI(selectGUI[i].guiTexture);
            // Moves item i down by i times 70 scaled pixels from its resized position, stacking
            // the menu.
            _startPoint = selectGUI[i].guiTexture.pixelInset.y - (i * 70.0f * scaleRatios);
            _pixeInset = selectGUI[i].guiTexture.pixelInset;
            _pixeInset.y = _startPoint;
            selectGUI[i].guiTexture.pixelInset = _pixeInset;
        }
    }

    public void Start() {
        // Requires an object tagged Returner that carries a Ships_Returner component.
        InitializeTitle(GameObject.FindGameObjectWithTag("Returner").GetComponent<Ships_Returner>().blackScreen);
    }

    public void InitializeTitle(GUITexture black) {
        blackScreen = black;
        Vector3 _blackPos = blackScreen.transform.position;
        // The z position sets where the black screen sits in the drawing order of the GUI
        // elements.
        _blackPos.z = 150.0f;
        blackScreen.transform.position = _blackPos;
        blackScreen.gameObject.SetActive(false);

        //set the start gui
        for(int i = 0; i < guis.Length; i++) {
            Color _guiColor = guis[i].color;
            _guiColor.a = aplhaValue;
            guis[i].color = _guiColor;
            guis[i].gameObject.SetActive(true);
        }

        for(int i = 0; i < selectGUI.Length; i++) {
            // Item 2 (index 1) is dimmed to dark grey until something has been purchased.
            if(i == 1 && PlayerPrefs.GetInt("Purchased") == 0) 
                selectGUI[i].SetReturnType(transform, 0.15f, 0.15f, 0.15f, "Ships_Title");
            else selectGUI[i].SetReturnType(transform, normalColor.r, normalColor.g, normalColor.b, "Ships_Title");
        }

        started = true;

        if(axisUse == String.Empty) axisUse = "Vertical";
    }

    public void Update() {
        if(!started) return;

        if(!initialized) {
            // Fading in at 0.2 alpha per second reaches the 0.5 cap after 2.5 seconds; until then
            // Update returns early, so the sliders and all input stay off.
            aplhaValue += 0.2f * Time.deltaTime;

            if(aplhaValue >= 0.5f) {
                aplhaValue = 0.5f;
                initialized = true;
                options[0].canDrag = options[1].canDrag = options[2].canDrag = true;
            }

            for(int i = 0; i < guis.Length; i++) {
                Color _guiColor = guis[i].color;
                _guiColor.a = aplhaValue;
                guis[i].color = _guiColor;
            }

            return;
        }

        if(Input.GetKeyDown(KeyCode.D)) Debug.Log(QualitySettings.GetQualityLevel());

        // Reached once the confirm flash has finished and frozen the timer, or directly from the
        // shop prompt; it loads the scene for the selected item through the Returner.
        if(confirm && flashed == 10 && timerSpeed == 0) {
            if(selectNum == 5) {//GO TO NEWS
                PlayerPrefs.SetInt("DayTime", 0);
                PlayerPrefs.SetInt("LevelSelect", 0);
                GameObject.FindGameObjectWithTag("Returner").GetComponent<Ships_Returner>().LoadLevelNow("News");
            } else if(selectNum == 6) {//GO TO SHOP
                PlayerPrefs.SetInt("DayTime", 0);
                PlayerPrefs.SetInt("LevelSelect", 0);
                GameObject.FindGameObjectWithTag("Returner").GetComponent<Ships_Returner>().LoadLevelNow("Shop");
            } else if(selectNum == 2) {//GO TO UNLOCKED LEVEL
                PlayerPrefs.SetInt("DayTime", 0);
                PlayerPrefs.SetInt("LevelSelect", 0);
                // While nothing has been purchased, item 2 goes to the shop instead of free mode.
                if(PlayerPrefs.GetInt("Purchased") == 0) {
                    GameObject.FindGameObjectWithTag("Returner").GetComponent<Ships_Returner>().LoadLevelNow("Shop");
                } else GameObject.FindGameObjectWithTag("Returner").GetComponent<Ships_Returner>().LoadLevelNow("FreeSelects");
            } else if(selectNum == 3) {//GO TO TUTORIAL
                PlayerPrefs.SetInt("DayTime", 0);
                PlayerPrefs.SetInt("LevelSelect", 0);
                GameObject.FindGameObjectWithTag("Returner").GetComponent<Ships_Returner>().LoadLevelNow("Tutorial");
            } else if(selectNum == 1) {//GO TO MISSIONS
                GameObject.FindGameObjectWithTag("Returner").GetComponent<Ships_Returner>().LoadLevelNow("MissionSelect");
            }

            return;
        }

        Screen.lockCursor = false;

        if(displayText.gameObject.activeSelf) {
            // The prompt blocks all other input. Accepting jumps straight to the finished-flash
            // state with item 2 selected, so the next frame loads the shop.
            if(goToShop[0].pressed) {//confirm go to shop to unlock all modes
                goToShop[0].pressed = false;
                confirm = true;
                flashed = 10;
                timerSpeed = 0;
                selectNum = 2;

                Color _blackColor = blackScreen.color;
                _blackColor.a = 0;
                blackScreen.color = _blackColor;
                displayText.gameObject.SetActive(false);
            } else if(goToShop[1].pressed) {//cancle go to shop to unlock all modes
                // Cancelling clears the selection and hides both the prompt and the black screen.
                goToShop[1].pressed = false;
                goToShop[0].pressed = false;

                Color _blackColor = blackScreen.color;
                _blackColor.a = 0;
                blackScreen.color = _blackColor;
                selectNum = 0;
                blackScreen.gameObject.SetActive(false);
                displayText.gameObject.SetActive(false);
            }

            return;
        }

        //colper quit
        if(closeBut != null && closeBut.pressed) {
            closeBut.pressed = false;
            Application.Quit();
        }

        // Navigation is ignored once an item has been confirmed.
        if(Input.GetButtonDown(axisUse) && !confirm) {
            ResetLast(selectNum);

            Boolean _shiftTimerClear = true;

            // A raw axis value of zero or below moves down the list (the index goes up); a
            // positive value moves up.
            selectNum += Input.GetAxisRaw(axisUse) <= 0 ? 1 : -1;

            // At either end the index is clamped and the flash timer keeps running, so pushing
            // against an edge does not restart the pulse.
            if(selectNum < 1) {
                selectNum = 1;
                _shiftTimerClear = false;
            } else if(selectNum > selectGUI.Length) {
                selectNum = selectGUI.Length;
                _shiftTimerClear = false;
            }

            if(_shiftTimerClear) colorTimer = 0;
        }

        // The credits fade in at 0.5 alpha per second until clicked, then fade out at the same
        // rate; at zero they are hidden and item 5 loses its highlight.
        if(doCredits) {
            if(!credits.pressed) {
                if(credits.guiTexture.color.a <= 0.5f) {
                    Color _credColor = credits.guiTexture.color;
                    _credColor.a = credits.guiTexture.color.a + 0.5f * Time.deltaTime;
                    credits.guiTexture.color = _credColor;
                }
            } else {
                if(credits.guiTexture.color.a > 0) {
                    Color _credColor = credits.guiTexture.color;
                    _credColor.a = credits.guiTexture.color.a - 0.5f * Time.deltaTime;
                    credits.guiTexture.color = _credColor;
                }

                if(credits.guiTexture.color.a <= 0) {
                    Color _credColor = credits.guiTexture.color;
                    _credColor.a = 0;
                    credits.guiTexture.color = _credColor;
                    credits.pressed = false;
                    doCredits = false;
                    credits.gameObject.SetActive(false);
                    selectGUI[4].ResetColor();
                }
            }
        } else {
            if(useOption) {
                // Held at 0 so that no menu item flashes or reacts to Confirm while the panel is
                // open.
                selectNum = 0;

                // dragValue runs from 0 to 1 across the track; only one slider is read per frame,
                // the first one found dragging.
                if(options[0].dragging) {
                    PlayerPrefs.SetFloat("CamSen", options[0].dragValue * 1.8f + 0.2f);
                } else if(options[1].dragging) {
                    PlayerPrefs.SetFloat("SoundVolume", options[1].dragValue);
                    AudioListener.volume = PlayerPrefs.GetFloat("SoundVolume");
                } else if(options[2].dragging) {
                    PlayerPrefs.SetInt("SeaDensityLevel", Mathf.RoundToInt(options[2].dragValue * 8.0f));
                }

                if(gameQuality.pressed) {
                    // Quality toggles between levels 0 and 2; any other stored value leaves it
                    // unchanged, but the press is still cleared.
                    if(PlayerPrefs.GetInt("GameQuality") == 0) {
                        PlayerPrefs.SetInt("GameQuality", 2);
                        QualitySettings.SetQualityLevel(2, false);
                        gameQuality.SetTexture(1);
                    } else if(PlayerPrefs.GetInt("GameQuality") == 2) {
                        PlayerPrefs.SetInt("GameQuality", 0);
                        QualitySettings.SetQualityLevel(0, false);
                        gameQuality.SetTexture(0);
                    }

                    gameQuality.pressed = false;
                }

                if(controlMode.pressed) {
                    if(PlayerPrefs.GetInt("UseSteer") == 1) {
                        PlayerPrefs.SetInt("UseSteer", 0);
                        controlMode.SetTexture(0);
                    } else {
                        PlayerPrefs.SetInt("UseSteer", 1);
                        controlMode.SetTexture(1);
                    }

                    controlMode.pressed = false;
                }

                if(optionClose.pressed) {
                    optionClose.pressed = false;
                    optionPenal.gameObject.SetActive(false);
                    selectGUI[3].ResetColor();
                    useOption = false;
                }
            }

            if(selectNum != 0) {
                // timerSpeed is 0.5 while browsing, so one pulse takes 2 seconds, and 7 after
                // confirming, about 0.14 seconds per pulse.
                colorTimer += timerSpeed * Time.deltaTime;

                if(colorTimer >= 0.5f) {
                    // After the tenth confirmed flash the timer freezes at its peak and the black
                    // screen is shown, which meets the load check at the top of Update on the next
                    // frame.
                    if(confirm && flashed == 10) {
                        timerSpeed = 0;
                        blackScreen.gameObject.SetActive(true);
                    }

                    // Once an item is confirmed, each full timer cycle counts as one flash.
                    if(colorTimer >= 1) {
                        colorTimer = 0;
                        if(confirm) flashed++;
                    }
                }

                // colorShift blends each color channel from normalColor toward selectColor, or
                // toward confirmColor once the item is confirmed.
                colorShift = Mathf.Sin(colorTimer * 180.0f * Mathf.Deg2Rad);

                if(!confirm) {
                    if(selectNum == 2 && PlayerPrefs.GetInt("Purchased") == 0)
                        selectGUI[selectNum - 1].SetColor(0.15f, 0.15f, 0.15f);
                    else selectGUI[selectNum - 1].SetColor(normalColor.r + (selectColor.r - normalColor.r) * colorShift, normalColor.g + (selectColor.g - normalColor.g) * colorShift, normalColor.b + (selectColor.b - normalColor.b) * colorShift);
                } else selectGUI[selectNum - 1].SetColor(normalColor.r + (confirmColor.r - normalColor.r) * colorShift, normalColor.g + (confirmColor.g - normalColor.g) * colorShift, normalColor.b + (confirmColor.b - normalColor.b) * colorShift);


                if(Input.GetButtonDown("Confirm") || clicked) {
                    // Items 1, 3, 5 and 6, and item 2 once purchased, start the confirm flash;
                    // timerSpeed is raised only on the first press.
                    if(selectNum == 1 || selectNum == 3 || selectNum == 5 || selectNum == 6 || (selectNum == 2 && PlayerPrefs.GetInt("Purchased") != 0)) {
                        if(!confirm) timerSpeed = 7;

                        confirm = true;
                        clicked = false;
                    } else if(selectNum == 2) {
                        Color _blackColor = blackScreen.color;
                        _blackColor.a = 0.4509804f;
                        blackScreen.color = _blackColor;
                        blackScreen.gameObject.SetActive(true);
                        displayText.gameObject.SetActive(true);
                        clicked = false;
                    } else if(selectNum == 4) {//option penal
                        useOption = true;
                        optionPenal.gameObject.SetActive(true);
                        clicked = false;
                        selectNum = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hovering over a menu item selects it and leaving it clears the selection, after the previous
    /// item's color is reset. Calls are ignored during the fade-in and after a confirm.
    /// </summary>
    public void ShipsMouseEvent(Ships_Button from, Boolean entered) {
        if(!initialized) return;
        if(confirm) return;

        for(int i = 0; i < selectGUI.Length; i++) {
            if(from == selectGUI[i]) {
                ResetLast(selectNum);
                selectNum = entered ? i + 1 : 0;
                break;
            }
        }
    }

    /// <summary>
    /// A press selects the pressed item and sets clicked, which Update treats like the Confirm
    /// button; clicked is set even when the button is not one of the menu items.
    /// </summary>
    public void ShipsMouseDown(Ships_Button from) {
        if(!initialized) return;
        if(confirm) return;

        for(int i = 0; i < selectGUI.Length; i++) {
            if(from == selectGUI[i]) {
                ResetLast(selectNum);
                selectNum = i + 1;
                break;
            }
        }

        clicked = true;
    }

    /// <summary>
    /// Takes a 1-based index; 0 or below means nothing was selected.
    /// </summary>
    public void ResetLast(int last) {
        if(last <= 0) return;
        selectGUI[last - 1].ResetColor();
    }

    /// <summary>
    /// Multiplies x, y, width and height by the current scaleRatios, so the result depends on which
    /// reference Awake had set at the time of the call.
    /// </summary>
    private void ResizeGUI(GUITexture tarGUI) {
        Rect _pixeInset = tarGUI.pixelInset;

        float _value = tarGUI.pixelInset.width * scaleRatios;
        _pixeInset.width = _value;
        tarGUI.pixelInset = _pixeInset;

        _value = tarGUI.pixelInset.height * scaleRatios;
        _pixeInset.height = _value;
        tarGUI.pixelInset = _pixeInset;

        _value = tarGUI.pixelInset.x * scaleRatios;
        _pixeInset.x = _value;
        tarGUI.pixelInset = _pixeInset;

        _value = tarGUI.pixelInset.y * scaleRatios;
        _pixeInset.y = _value;
        tarGUI.pixelInset = _pixeInset;
    }

}
