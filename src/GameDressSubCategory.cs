// The dress-up categories, each named by a dress category string in GameData.
public enum GameDressSubCategory { Body, Dress, Hair, Tail, Shoes, Wing, Horn, Accessories, Eyecolor, Eyelash, Eyeshadow, Tattoo, Sticker }
