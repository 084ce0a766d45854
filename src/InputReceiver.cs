/*
 * Forwards UI events to the current game state. When the callback for the chosen trigger fires, it
 * looks up a public method named by message on the object from Game.Instance.GetState() and calls
 * it with this gameObject as the only argument. If no such method exists, it logs a warning.
 */
using UnityEngine;

public class InputReceiver : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnHover,
        OnUnhover,
        OnPress,
        OnUnpress,
    }

    public Trigger trigger;
    public string message;

    void OnHover(bool isOver)
    {
        // Hover and unhover share this one callback, and the bool picks which of them fires. A
        // disabled component ignores every trigger.
        if (enabled && trigger == Trigger.OnHover && isOver) InvokeMessage(this.message);
        if (enabled && trigger == Trigger.OnUnhover && !isOver) InvokeMessage(this.message);
    }

    void OnPress(bool isPressed)
    {
        if (enabled && trigger == Trigger.OnPress && isPressed) InvokeMessage(this.message);
        if (enabled && trigger == Trigger.OnUnpress && !isPressed) InvokeMessage(this.message);
    }

    void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick)
            InvokeMessage(this.message);
    }

    void InvokeMessage(string message)
    {
        var state = Game.Instance.GetState();
        var t = state.GetType();
        var mi = t.GetMethod(message);
        if (null != mi)
        {
            mi.Invoke(state, new object[] { gameObject });
        }
        else
        {
            Debug.LogWarning("InputReceiver - InvokeMessage. Method not found - " + message);
        }
    }
}
