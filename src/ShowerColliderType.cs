// What a shower collider is: the body, a hair or a leaf; None once a hair or leaf is used up.
public enum ShowerColliderType { None, Body, Hair, LeafType }
