/// <summary>
/// What a thrown grapple does: nothing, pull a light body to the hero, or fly the hero to a wall.
/// </summary>
public enum GrappleMovement { None, Drag, Jump }
