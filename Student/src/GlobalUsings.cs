// The player's annotation and callback event arguments and the style guide are VisualPlayer's (014).
global using VisualPlayer;
global using VisualPlayer.Class;
