/*
 * Drives the settings panel. A sound button cycles global volume through four steps, and a
 * rebinding flow lets the player choose keys for up, right, down, left and attack. A UI button
 * calls updateControl with a control name, which arms Update. Update then highlights that column,
 * shows a prompt, and takes either the next typed character, mapped through
 * convertCharacterToKeycode, or a held arrow key. The result is stored in controls and shown in
 * the matching HUD label. Start must run first, since it caches the HUD objects and seeds controls
 * from the bindings on the object named 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class SettingsMenu : MonoBehaviour
{
    /// <summary>
    /// Icon shown beside the volume control; changeSFX swaps its sprite for each step.
    /// </summary>
    SpriteRenderer sfx_icon;
    /// <summary>
    /// Index of the next volume step that changeSFX applies, from 0 to 3. It starts at 0, so the
    /// first click mutes.
    /// </summary>
    int sfxNum;
    /// <summary>
    /// Border that highlights the column being rebound. It is shown while waiting for a key and
    /// hidden once one is taken.
    /// </summary>
    GameObject controls_border_icon;
    /// <summary>
    /// Public and sized five. Its index order must match the control-name switches in Update.
    /// </summary>
    public KeyCode[] controls = new KeyCode[5];
    /// <summary>
    /// HUD line used for rebinding prompts and result messages.
    /// </summary>
    TMP_Text inputText;
    /// <summary>
    /// Per-control HUD labels that show the currently chosen key, updated together with the
    /// matching controls slot.
    /// </summary>
    TMP_Text up;
    TMP_Text right;
    TMP_Text down;
    TMP_Text left;
    TMP_Text attack;
    /// <summary>
    /// Name of the control being rebound, as passed to updateControl. The switches recognize UP,
    /// RIGHT, DOWN, LEFT and ATTACK.
    /// </summary>
    string clicked = "";
    /// <summary>
    /// True from updateControl until a usable key is taken. While it is false, Update does nothing.
    /// </summary>
    bool waitingForKeyboardInput = false;
    /// <summary>
    /// Set after a character that convertCharacterToKeycode cannot map, so the next frame's prompt
    /// asks for a different key instead of repeating the control name.
    /// </summary>
    bool retryingKeyboardInput = false;

    /// <summary>
    /// Requires cam/HUD/Settings_Menu and cam/HUD/Health with these named children, plus an object
    /// named 0 with item/image, to exist when Start runs. Otherwise the chained lookups throw.
    /// </summary>
    void Start() {
        // assign all texts in the hierarchy w/ the proper variables
        sfx_icon = GameObject.Find("cam").transform.Find("HUD").transform.Find("Settings_Menu").transform.Find("sfx_icon").gameObject.GetComponent<SpriteRenderer>();
        controls_border_icon = GameObject.Find("cam").transform.Find("HUD").transform.Find("Settings_Menu").transform.Find("controls_border_icon").gameObject;
        // The prompt and key labels sit under HUD/Health, not under Settings_Menu.
        inputText = GameObject.Find("cam").transform.Find("HUD").transform.Find("Health").transform.Find("controlMessage").GetComponent<TMP_Text>();
        up = GameObject.Find("cam").transform.Find("HUD").transform.Find("Health").transform.Find("UP").GetComponent<TMP_Text>();
        right = GameObject.Find("cam").transform.Find("HUD").transform.Find("Health").transform.Find("RIGHT").GetComponent<TMP_Text>();
        down = GameObject.Find("cam").transform.Find("HUD").transform.Find("Health").transform.Find("DOWN").GetComponent<TMP_Text>();
        left = GameObject.Find("cam").transform.Find("HUD").transform.Find("Health").transform.Find("LEFT").GetComponent<TMP_Text>();
        attack = GameObject.Find("cam").transform.Find("HUD").transform.Find("Health").transform.Find("ATTACK").GetComponent<TMP_Text>();

        // update all the KeyCodes to the Captain's keys
        // up = 0
        // These copies are only read from this array; changing a slot here does not by itself
        // change the CharacterController or Weapon binding.
        controls[0] = GameObject.Find("0").GetComponent<CharacterController>().controls[0];
        // right = 1
        controls[1] = GameObject.Find("0").GetComponent<CharacterController>().controls[1];
        // down = 2
        controls[2] = GameObject.Find("0").GetComponent<CharacterController>().controls[2];
        // left = 3
        controls[3] = GameObject.Find("0").GetComponent<CharacterController>().controls[3];
        // attack = 4
        controls[4] = GameObject.Find("0").transform.Find("item").transform.Find("image").GetComponent<Weapon>().attackButton;
    }

    /// <summary>
    /// Runs every frame but acts only while waitingForKeyboardInput is set. Each active frame
    /// repositions the highlight and rewrites the prompt, then checks typed characters and then
    /// held arrows; either path can finish the rebind.
    /// </summary>
    void Update(){
        if (waitingForKeyboardInput){
            // mark which key has been clicked
            int column;
            // Any unrecognized name falls back to column 0, so the highlight sits over the up
            // column.
            switch(clicked){
                case "UP":
                column = 0;
                break;
                case "RIGHT":
                column = 1;
                break;
                case "DOWN":
                column = 2;
                break;
                case "LEFT":
                column = 3;
                break;
                case "ATTACK":
                column=4;
                break;
                default:
                column = 0;
                break;
            }
            // Columns are 0.25 local units apart starting at x 2.467. For example, DOWN (column 2)
            // places the border at x 2.967, keeping its current y and z.
            controls_border_icon.transform.localPosition = new Vector3(2.467f + column * 0.25f, controls_border_icon.transform.localPosition.y, controls_border_icon.transform.localPosition.z);
            controls_border_icon.SetActive(true);
            
            // output if retrying
            if (retryingKeyboardInput){
                inputText.text = "try a different key.";
            } else {
                // Rewritten on every waiting frame, so a new rebind replaces any earlier
                // "selected" message right away.
                inputText.text = "select key for '" + clicked + "'";
            }
            // write new keycode 
            foreach(char key in Input.inputString){
                // check to see if a valid key is selected
                KeyCode tempKey = convertCharacterToKeycode(char.ToLower(key));
                // Input.inputString holds the characters typed this frame, and they are lowered
                // first so 'A' and 'a' both map to KeyCode.A. KeyCode.Menu is the converter's "no
                // match" value, returned for digits or '%'.
                if (tempKey != KeyCode.Menu){    // write the keycode to the corresponding variable
                                                // save the char to the text
                    switch(clicked){
                        case "UP":
                        controls[0] = tempKey;
                        // The label shows the uppercase character. Typing 'w' stores KeyCode.W and
                        // shows W.
                        up.text = char.ToUpper(key).ToString();
                        break;
                        case "RIGHT":
                        controls[1] = tempKey;
                        right.text = char.ToUpper(key).ToString();
                        break;
                        case "DOWN":
                        controls[2] = tempKey;
                        down.text = char.ToUpper(key).ToString();
                        break;
                        case "LEFT":
                        controls[3] = tempKey;
                        left.text = char.ToUpper(key).ToString();
                        break;
                        case "ATTACK":
                        controls[4] = tempKey;
                        attack.text = char.ToUpper(key).ToString();
                        break;
                    }
                    // output results
                    inputText.text = "selected '" + char.ToUpper(key).ToString() + "' for " + clicked;
                    // end the block before the msg is overwritten
                    waitingForKeyboardInput = false;
                    // The foreach keeps running after a success, so if several mappable characters
                    // arrive in one frame, the last one is the binding that stays.
                    retryingKeyboardInput = false;
                    controls_border_icon.SetActive(false);
                    
                } else {
                    // retry
                    retryingKeyboardInput = true;
                    // outputText happens in the beginning of the next loop
                }
            }
            // Menu doubles as "no arrow held", but arrowKeyPressed is the flag actually tested
            // below.
            KeyCode arrowKeyCode = KeyCode.Menu;
            bool arrowKeyPressed = false;
            string arrowKeyTranscription = "";
            // Arrows are polled with GetKey rather than read from inputString. The checks run up,
            // right, down, left, so when several are held the last one checked wins; holding up
            // and left together binds LeftArrow.
            if (Input.GetKey(KeyCode.UpArrow)){
                arrowKeyCode = KeyCode.UpArrow;
                arrowKeyTranscription = "up";
                arrowKeyPressed = true;
            }
            if (Input.GetKey(KeyCode.RightArrow)){
                arrowKeyCode = KeyCode.RightArrow;
                arrowKeyTranscription = "->";
                arrowKeyPressed = true;
            }
            if (Input.GetKey(KeyCode.DownArrow)){
                arrowKeyCode = KeyCode.DownArrow;
                arrowKeyTranscription = "dwn";
                arrowKeyPressed = true;
            }
            if (Input.GetKey(KeyCode.LeftArrow)){
                arrowKeyCode = KeyCode.LeftArrow;
                arrowKeyTranscription = "<-";
                arrowKeyPressed = true;
            }
            // This runs in the same frame even if a typed character already finished the rebind,
            // so an arrow held at that moment replaces the typed choice.
            if(arrowKeyPressed){
                switch(clicked){
                    case "UP":
                        // arrowKeyCode is always an arrow by this point, because arrowKeyPressed
                        // is set only together with it, so this test passes whenever it is
                        // reached.
                        if (arrowKeyCode != KeyCode.Menu){    // write the keyucode to the corresponding variable
                            controls[0] = arrowKeyCode;
                        }                                    // save the char to the text
                        // Arrow labels use the transcription strings. Holding the left arrow while
                        // UP is selected stores LeftArrow and shows '<-'.
                        up.text = arrowKeyTranscription;
                        break;
                    case "RIGHT":
                        if (arrowKeyCode != KeyCode.Menu){    // write the keyucode to the corresponding variable
                            controls[1] = arrowKeyCode;
                        }                                    // save the char to the text
                        right.text = arrowKeyTranscription;
                        break;
                    case "DOWN":
                        if (arrowKeyCode != KeyCode.Menu){    // write the keyucode to the corresponding variable
                            controls[2] = arrowKeyCode;
                        }                                    // save the char to the text
                        down.text = arrowKeyTranscription;
                        break;
                    case "LEFT":
                        if (arrowKeyCode != KeyCode.Menu){    // write the keyucode to the corresponding variable
                            controls[3] = arrowKeyCode;
                        }                                    // save the char to the text
                        left.text = arrowKeyTranscription;
                        break;
                    case "ATTACK":
                        if (arrowKeyCode != KeyCode.Menu){    // write the keyucode to the corresponding variable
                            controls[4] = arrowKeyCode;
                        }                                    // save the char to the text
                        attack.text = arrowKeyTranscription;
                        break;
                }
                // For an unrecognized clicked name no slot or label changes, yet this message is
                // still shown and waiting still ends.
                inputText.text = "selected '" + arrowKeyTranscription + "' for " + clicked;
                // end the block before the msg is overwritten
                waitingForKeyboardInput = false;
                retryingKeyboardInput = false;
                // Since waiting ends here, keeping the arrow held on later frames has no further
                // effect.
                controls_border_icon.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Only sets state; the prompt and highlight appear on the next Update. Calling it again before
    /// a key is chosen just retargets the pending rebind.
    /// </summary>
    public void updateControl(string controlClicked){   // called when user selects a key to update
        clicked = controlClicked;
        waitingForKeyboardInput = true;
    }

    public void updateControlTextVisibility(bool visible){  // makes all the texts visible when clicking settings and invisible when leaving
        // Looks each object up again rather than using the fields cached in Start. transform.Find
        // also reaches inactive children, so hidden labels can be shown again.
        GameObject.Find("cam").transform.Find("HUD").transform.Find("Health").transform.Find("controlMessage").gameObject.SetActive(visible);
        GameObject.Find("cam").transform.Find("HUD").transform.Find("Health").transform.Find("UP").gameObject.SetActive(visible);
        GameObject.Find("cam").transform.Find("HUD").transform.Find("Health").transform.Find("RIGHT").gameObject.SetActive(visible);
        GameObject.Find("cam").transform.Find("HUD").transform.Find("Health").transform.Find("DOWN").gameObject.SetActive(visible);
        GameObject.Find("cam").transform.Find("HUD").transform.Find("Health").transform.Find("LEFT").gameObject.SetActive(visible);
        GameObject.Find("cam").transform.Find("HUD").transform.Find("Health").transform.Find("ATTACK").gameObject.SetActive(visible);
        // The message is cleared on both show and hide, so an old "selected" line never reappears
        // when the panel reopens.
        GameObject.Find("cam").transform.Find("HUD").transform.Find("Health").transform.Find("controlMessage").GetComponent<TMP_Text>().text = "";
    }

    /// <summary>
    /// Applies the step stored in sfxNum, then advances it, wrapping after 3 back to 0. Clicks from
    /// a fresh start give volumes 0, 0.25, 0.5 and 1, then mute again. The mute step clears the
    /// icon sprite instead of loading one.
    /// </summary>
    public void changeSFX(){
        switch(sfxNum){
            case 0: AudioListener.volume = 0;
                    sfx_icon.sprite = null;
                    break;
            case 1: AudioListener.volume = 0.25f;
                    sfx_icon.sprite = Resources.Load<Sprite>("ui/sfx_low");
                    break;
            case 2: AudioListener.volume = 0.5f;
                    sfx_icon.sprite = Resources.Load<Sprite>("ui/sfx_medium");
                    break;
            case 3: AudioListener.volume = 1;
                    sfx_icon.sprite = Resources.Load<Sprite>("ui/sfx_high");
                    break;
        }
        sfxNum++;
        if (sfxNum > 3)
            sfxNum = 0;
    }

    /// <summary>
    /// Maps a lowercase letter, space or listed punctuation character to the KeyCode of the same
    /// key. Uppercase letters are not matched, which is why Update lowers its input first.
    /// </summary>
    public KeyCode convertCharacterToKeycode(char key){ // KeyCode is a thing that stores unity keycodes
        if  (key == ' ') {
                return KeyCode.Space;
            } else if (key == 'a') {
                return KeyCode.A;
            } else if (key == 'b') {
                return KeyCode.B;
            } else if (key == 'c') {
                return KeyCode.C;
            } else if (key == 'd') {
                return KeyCode.D;
            } else if (key == 'e') {
                return KeyCode.E;
            } else if (key == 'f') {
                return KeyCode.F;
            } else if (key == 'g') {
                return KeyCode.G;
            } else if (key == 'h') {
                return KeyCode.H;
            } else if (key == 'i') {
                return KeyCode.I;
            } else if (key == 'j') {
                return KeyCode.J;
            } else if (key == 'k') {
                return KeyCode.K;
            } else if (key == 'l') {
                return KeyCode.L;
            } else if (key == 'm') {
                return KeyCode.M;
            } else if (key == 'n') {
                return KeyCode.N;
            } else if (key == 'o') {
                return KeyCode.O;
            } else if (key == 'p') {
                return KeyCode.P;
            } else if (key == 'q') {
                return KeyCode.Q;
            } else if (key == 'r') {
                return KeyCode.R;
            } else if (key == 's') {
                return KeyCode.S;
            } else if (key == 't') {
                return KeyCode.T;
            } else if (key == 'u') {
                return KeyCode.U;
            } else if (key == 'v') {
                return KeyCode.V;
            } else if (key == 'w') {
                return KeyCode.W;
            } else if (key == 'x') {
                return KeyCode.X;
            } else if (key == 'y') {
                return KeyCode.Y;
            } else if (key == 'z') {
                return KeyCode.Z;
            } else if (key == '!') {
                return KeyCode.Exclaim;
            } else if (key == '"') {
                return KeyCode.DoubleQuote;
            } else if (key == '#') {
                return KeyCode.Hash;
            } else if (key == '$') {
                return KeyCode.Dollar;
            } else if (key == '&') {
                return KeyCode.Ampersand;
            } else if (key == '\'') {
                return KeyCode.Quote;
            } else if (key == '(') {
                return KeyCode.LeftParen;
            } else if (key == ')') {
                return KeyCode.RightParen;
            } else if (key == '*') {
                return KeyCode.Asterisk;
            } else if (key == '+') {
                return KeyCode.Plus;
            } else if (key == ',') {
                return KeyCode.Comma;
            } else if (key == '-') {
                return KeyCode.Minus;
            } else if (key == '.') {
                return KeyCode.Period;
            } else if (key == '/') {
                return KeyCode.Slash;
            } else if (key == ':') {
                return KeyCode.Colon;
            } else if (key == ';') {
                return KeyCode.Semicolon;
            } else if (key == '<') {
                return KeyCode.Less;
            } else if (key == '=') {
                return KeyCode.Equals;
            } else if (key == '>') {
                return KeyCode.Greater;
            } else if (key == '?') {
                return KeyCode.Question;
            } else if (key == '@') {
                return KeyCode.At;
            } else if (key == '[') {
                return KeyCode.LeftBracket;
            } else if (key == '\\') {
                return KeyCode.Backslash;
            } else if (key == ']') {
                return KeyCode.RightBracket;
            } else if (key == '^') {
                return KeyCode.Caret;
            } else if (key == '_') {
                return KeyCode.Underscore;
            } else if (key == '`') {
                return KeyCode.BackQuote;
            } else {
                return KeyCode.Menu;
            }
    }
}
