// The axis a drag locks onto: None until the first move, then Horizontal or Vertical.
public enum UIDragDirection { None, Horizontal, Vertical }
