// Stand-in for the Invector character controller's vThirdPersonInput: reads the player's stick and keys.
using UnityEngine;

public class vThirdPersonInput : Invector.vThirdPersonMotor
{
    // the on-screen left stick; the arrow keys and WASD work as well
    public TouchController leftStick;
    public bool receiveLeftStickInput = true;

    // sets the player's own time scale: 0 stops the player, 1 gives it back
    public void PauseGame(int value)
    {
        timeScale = value;
    }

    protected Vector2 ReadInput()
    {
        Vector2 input = Vector2.zero;
        if (leftStick) input = new Vector2(leftStick.GetAxis("Horizontal"), leftStick.GetAxis("Vertical"));
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow)) input.y += 1f;
        if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow)) input.y -= 1f;
        if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow)) input.x += 1f;
        if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow)) input.x -= 1f;
        return input;
    }

    protected virtual void Update()
    {
        Move(receiveLeftStickInput ? ReadInput() : Vector2.zero);
    }
}
