// Framework types that the game's files name without their namespace or enclosing class
global using StatusName = Cydetec.StatusName;
global using ScreenStatus = Cydetec.UIScreen.ScreenStatus;
