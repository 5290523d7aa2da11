/*
 * Registers the game's named keyboard and joystick bindings with cInput for two players, once when
 * the object wakes and again whenever ResetInput is called to restore defaults. Player two mirrors
 * player one with names ending in " 2", using WASD-side keys and joystick 2.
 */
using UnityEngine;

public class SetupScript : MonoBehaviour {

    /// <summary>
    /// Runs in Awake so the bindings exist before any Start or Update reads them.
    /// </summary>
    void Awake()
    {
        // Initialised before any binding is registered.
        cInput.Init();
        cInput.SetKey("Escape", "Escape");
        // The second input is an alternative binding; the trailing sign on a joystick axis picks
        // which direction of that axis triggers the key.
        cInput.SetKey("Accelerate", "UpArrow", "Joy1 Axis 3-");
        cInput.SetKey("Brake", "DownArrow", "Joy1 Axis 3+");
        cInput.SetKey("Left", "LeftArrow", "Joy1 Axis 1-");
        cInput.SetKey("Right", "RightArrow", "Joy1 Axis 1+");
		cInput.SetKey("Special", "RightShift", "Joystick1Button0");
		cInput.SetKey("LookBack", "Joystick1Button3");
        cInput.SetKey("Handbrake", "RightControl", "Joystick1Button2");
        cInput.SetKey("Weapon", "Joystick1Button1");
        cInput.SetKey("Reset", "Return", "Joystick1Button4");
        // Each axis is built from two key names registered above, so these calls come after the
        // SetKey calls.
        cInput.SetAxis("Steering", "Left", "Right");
        cInput.SetAxis("Accelerating", "Brake", "Accelerate");

        cInput.SetKey("Accelerate 2", "W", "Joy2 Axis 3-");
        cInput.SetKey("Brake 2", "S", "Joy2 Axis 3+");
        cInput.SetKey("Left 2", "A", "Joy2 Axis 1-");
        cInput.SetKey("Right 2", "D", "Joy2 Axis 1+");
        cInput.SetKey("Special 2", "LeftShift", "Joystick2Button0");
        cInput.SetKey("LookBack 2", "Joystick2Button3");
        cInput.SetKey("Handbrake 2", "LeftControl", "Joystick2Button2");
        cInput.SetKey("Reset 2", "R", "Joystick2Button4");
        cInput.SetKey("Weapon 2", "Joystick2Button1");
        cInput.SetAxis("Steering 2", "Left 2", "Right 2");
        cInput.SetAxis("Accelerating 2", "Brake 2", "Accelerate 2");

    }

    /// <summary>
    /// Static, so callable without an instance; ResetInputs clears the current bindings, then the
    /// same table as in Awake is registered again, so a binding change must be made in both places.
    /// </summary>
    public static void ResetInput()
    {
        cInput.ResetInputs();
        cInput.SetKey("Escape", "Escape");
        cInput.SetKey("Accelerate", "UpArrow", "Joy1 Axis 3-");
        cInput.SetKey("Brake", "DownArrow", "Joy1 Axis 3+");
        cInput.SetKey("Left", "LeftArrow", "Joy1 Axis 1-");
        cInput.SetKey("Right", "RightArrow", "Joy1 Axis 1+");
		cInput.SetKey("Special", "RightShift", "Joystick1Button0");
		cInput.SetKey("LookBack", "Joystick1Button3");
        cInput.SetKey("Handbrake", "RightControl", "Joystick1Button2");
        cInput.SetKey("Weapon", "Joystick1Button1");
        cInput.SetKey("Reset", "Return", "Joystick1Button4");
        cInput.SetAxis("Steering", "Left", "Right");
        cInput.SetAxis("Accelerating", "Brake", "Accelerate");

        cInput.SetKey("Accelerate 2", "W", "Joy2 Axis 3-");
        cInput.SetKey("Brake 2", "S", "Joy2 Axis 3+");
        cInput.SetKey("Left 2", "A", "Joy2 Axis 1-");
        cInput.SetKey("Right 2", "D", "Joy2 Axis 1+");
        cInput.SetKey("Special 2", "LeftShift", "Joystick2Button0");
        cInput.SetKey("LookBack 2", "Joystick2Button3");
        cInput.SetKey("Handbrake 2", "LeftControl", "Joystick2Button2");
        cInput.SetKey("Reset 2", "R", "Joystick2Button4");
        cInput.SetKey("Weapon 2", "Joystick2Button1");
        cInput.SetAxis("Steering 2", "Left 2", "Right 2");
        cInput.SetAxis("Accelerating 2", "Brake 2", "Accelerate 2");
    }

    void Update()
    {
    }
}
