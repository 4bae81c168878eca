// Messages sent over the QuickCall bus.

public class OnGameStarted
{
}

/// <summary>
/// Message classes that carry data take it through the constructor and keep it in a public field;
/// the empty ones carry only their type.
/// </summary>
public class OnLocalPlayerCreated
{
    public PlayerController controller;

    public OnLocalPlayerCreated(PlayerController controller)
    {
        this.controller = controller;
    }
}

public class OnRunDone
{
}

public class OnResultListChanged
{
}

public class OnPowerupCollected
{
    public PowerupType type;

    public OnPowerupCollected(PowerupType type)
    {
        this.type = type;
    }
}

public class ActivateCurrentPowerup
{
}
