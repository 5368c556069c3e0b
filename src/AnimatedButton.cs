using UnityEngine;

/// <summary>
/// The level icon's button: a click sends EventName to the root with this icon as the value.
/// </summary>
public class AnimatedButton : Buttono {

    protected override void Send()
    {
        ClickThisShit();
    }

    public void ClickThisShit()
    {
        transform.root.SendMessage(EventName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
