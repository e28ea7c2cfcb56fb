// Names the game's files use for types that stand under another name
global using CydetecScript = Cydetec.QuariRel;
global using StatusName = Cydetec.StatusName;
global using ScreenStatus = Cydetec.UIScreen.ScreenStatus;
