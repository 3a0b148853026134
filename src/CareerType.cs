/// <summary>
/// A hero's career; Normal stands for none chosen.
/// </summary>
public enum CareerType
{
    Normal,
    Warrior,
    Archer,
    Wizard,
}
