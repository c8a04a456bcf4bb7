// Which store a purchase is made from, for the purchase report.
public enum GameStoreType { MainStore, ItemsMinistore, ActivityMinistore }
