using UnityEngine;

namespace AnimationOrTween {
    /// <summary>
    /// Trigger used by the Trigger Button and Play Tween scripts.
    /// </summary>

    public enum Trigger {
        OnClick,
        OnHover,
        OnPress,
        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,
        OnActivate,
        OnActivateTrue,
        OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse
    }

    /// <summary>
    /// Direction used by the Trigger Button and Play Tween scripts.
    /// </summary>

    public enum Direction {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    /// <summary>
    /// Enable condition used by the Trigger Button and Play Tween scripts.
    /// </summary>

    public enum EnableCondition {
        DoNothing = 0,
        EnableThenPlay = 1,
        IgnoreDisabledState = 2,
    }

    /// <summary>
    /// Disable condition used by the Trigger Button and Play Tween scripts.
    /// </summary>

    public enum DisableCondition {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }
}
