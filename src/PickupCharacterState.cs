/// <summary>
/// Lists movement states with explicit values 0 to 4, from idle to jumping.
/// </summary>
public enum PickupCharacterState
{
    Idle = 0,
    Walking = 1,
    Trotting = 2,
    Running = 3,
    Jumping = 4,
};
