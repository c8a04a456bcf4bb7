// What the racing pony runs into on the track.
public enum GameObstacleType { BottomVine, MiddleVine, Coin, Shield, Fly, Magnet, AiPlayer, TipLeft, TipRight, TipUp, TipGetStar }
