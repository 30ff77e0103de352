/*
 * Wraps Unity's legacy Input API behind static queries that combine named axes and buttons with
 * mouse buttons. Separate analog and digital movement axes are read on their own or together. A
 * persistent component also gates the menu-button callback through two static flags, which a
 * coroutine resets one frame later. The static query methods keep no state of their own; every
 * call reads Input afresh.
 */
using System;
using System.Collections;

using UnityEngine;

public class InputManager : MonoBehaviour
{
  /// <summary>
  /// Shared by every instance. It closes after a menu-button release and reopens one frame later,
  /// so only one release per frame is handled.
  /// </summary>
  private static bool canPressSystem = true;
  private static bool isSystemPressed;

  public float deadzone = 0.15f;
  public float triggerThreshold = 0.1f;

  public void Start()
  {
    // Keeps this object, and any reset coroutine it is running, alive across scene loads.
    DontDestroyOnLoad(gameObject);
  }

  public void OnDestroy()
  {

  }

  public void OuyaMenuButtonUp()
  {
    // Repeat calls before ResetMenuButton runs are ignored.
    if (canPressSystem)
    {
      isSystemPressed = true;
      canPressSystem = false;

      Debug.Log("OuyaMenuButtonUp");

      StartCoroutine(ResetMenuButton());
    }
  }

  IEnumerator ResetMenuButton()
  {
    // Yielding any value other than a YieldInstruction waits one frame, so the flags stay set for
    // the rest of this frame.
    yield return true;

    isSystemPressed = false;
    canPressSystem = true;
  }

  public void OuyaMenuAppearing()
  {

  }

  public void OuyaOnPause()
  {

  }

  public void OuyaOnResume()
  {

  }

  public void Update()
  {

  }

  #region

  public static bool IsMouseButtonLeftDown()
  {
    return Input.GetMouseButtonDown(0);
  }

  public static bool IsMouseButtonRightDown()
  {
    return Input.GetMouseButtonDown(1);
  }

  public static float GetMouseX()
  {
    // Every axis and button name used below must be defined in the project's input settings, or
    // Unity throws an ArgumentException.
    return Input.GetAxis("MouseX");
  }

  public static float GetMouseY()
  {
    return Input.GetAxis("MouseY");
  }

  public static bool IsMenuAction()
  {
    // Returns false whenever space is held or released this frame, even when Action was released.
    return Input.GetButtonUp("Action") && (!Input.GetKey("space") && !Input.GetKeyUp("space"));
  }

  public static bool GetMenuAction()
  {
    return Input.GetButton("Action") && (!Input.GetKey("space") && !Input.GetKeyUp("space"));
  }

  public static bool IsMenuBack()
  {
    return Input.GetKeyUp("escape") || Input.GetButtonUp("Back");
  }

  public static float GetMovementX()
  {
    // The analog and digital values are added without clamping. For example, 0.8 + 1 gives 1.8,
    // and 1 + (-1) gives 0.
    return Input.GetAxis("MovementX") + Input.GetAxis("MovementXDigital");
  }

  public static float GetMovementXJoypad()
  {
    return Input.GetAxis("MovementXJoypad");
  }

  public static float GetMovementY()
  {
    return Input.GetAxis("MovementY") + Input.GetAxis("MovementYDigital");
  }

  public static float GetMovementXAnalog()
  {
    return Input.GetAxis("MovementX");
  }

  public static float GetMovementYAnalog()
  {
    return Input.GetAxis("MovementY");
  }

  public static float GetMovementXDigital()
  {
    return Input.GetAxis("MovementXDigital");
  }

  public static float GetMovementYDigital()
  {
    return Input.GetAxis("MovementYDigital");
  }

  public static bool GetRotateCameraButton()
  {
    return Input.GetMouseButton(1) || Input.GetButton("SecondaryAction");
  }

  public static bool IsUp()
  {
    // Each source is tested on its own, not their sum. With analog 0.5 and digital -1, both IsUp
    // and IsDown return true.
    return (Input.GetAxis("MovementY") > 0f) || (Input.GetAxis("MovementYDigital") > 0f);
  }

  public static bool IsDown()
  {
    return (Input.GetAxis("MovementY") < 0f) || (Input.GetAxis("MovementYDigital") < 0f);
  }

  public static bool IsRight()
  {
    return (Input.GetAxis("MovementX") > 0f) || (Input.GetAxis("MovementXDigital") > 0f);
  }

  public static bool IsLeft()
  {
    return (Input.GetAxis("MovementX") < 0f) || (Input.GetAxis("MovementXDigital") < 0f);
  }

  public static bool IsUpDigital()
  {
    return (Input.GetAxis("MovementYDigital") > 0f);
  }

  public static bool IsDownDigital()
  {
    return (Input.GetAxis("MovementYDigital") < 0f);
  }

  public static bool IsRightDigital()
  {
    return (Input.GetAxis("MovementXDigital") > 0f);
  }

  public static bool IsLeftDigital()
  {
    return (Input.GetAxis("MovementXDigital") < 0f);
  }

  public static bool IsUpAnalog()
  {
    return (Input.GetAxis("MovementY") > 0f);
  }

  public static bool IsDownAnalog()
  {
    return (Input.GetAxis("MovementY") < 0f);
  }

  public static bool IsRightAnalog()
  {
    return (Input.GetAxis("MovementX") > 0f);
  }

  public static bool IsLeftAnalog()
  {
    return (Input.GetAxis("MovementX") < 0f);
  }

  public static bool IsMovingDirection()
  {
    // Reads only the analog axes, so it gives the same result as IsMovingDirectionAnalog; digital
    // input alone leaves it false.
    return (Input.GetAxis("MovementX") != 0f) || (Input.GetAxis("MovementY") != 0f);
  }

  public static bool IsMovingDirectionDigital()
  {
    return Input.GetAxis("MovementXDigital") != 0f || Input.GetAxis("MovementYDigital") != 0f;
  }

  public static bool IsMovingDirectionAnalog()
  {
    return Input.GetAxis("MovementX") != 0f || Input.GetAxis("MovementY") != 0f;
  }

  public static bool IsMouseMoved()
  {
    return Input.GetAxis("MouseX") != 0f || Input.GetAxis("MouseY") != 0f;
  }

  public static void ResetInput()
  {
    // Unity zeroes all axes and button states until the next frame, so the queries here report no
    // input until then.
    Input.ResetInputAxes();
  }

  public static bool IsActionButtonDown()
  {
    return Input.GetButtonDown("Action") || Input.GetMouseButtonDown(0);
  }

  public static bool IsSecondaryActionButtonDown()
  {
    return Input.GetButtonDown("SecondaryAction") || Input.GetMouseButtonDown(1);
  }

  public static bool GetActionButton()
  {
    return Input.GetButton("Action") || Input.GetMouseButton(0);
  }

  public static bool GetShootButton()
  {
    return (Input.GetButton("Action")) || (Input.GetMouseButton(0));
  }

  public static bool IsInteractingX()
  {
    // Holding Action or the left mouse button counts as interacting, even when InteractX is zero.
    return Input.GetButton("Action") || Input.GetMouseButton(0) || Input.GetAxis("InteractX") != 0f;
  }

  public static bool IsInteractingY()
  {
    return Input.GetButton("Action") || Input.GetMouseButton(0) || Input.GetAxis("InteractY") != 0f;
  }

  public static float GetNavigationInteractionX()
  {
    // Mouse delta and interaction axis are summed without clamping.
    return Input.GetAxis("MouseX") + Input.GetAxis("InteractX");
  }

  public static float GetNavigationInteractionY()
  {
    return Input.GetAxis("MouseY") + Input.GetAxis("InteractY");
  }

  public static float GetInteractionX()
  {
    return Input.GetAxis("InteractX");
  }

  public static float GetInteractionY()
  {
    return Input.GetAxis("InteractY");
  }

  public static bool IsEscapeKeyUp()
  {
    return Input.GetKeyUp("escape");
  }

  public static bool IsMouseActive()
  {
    return true;
  }

  #endregion
}
