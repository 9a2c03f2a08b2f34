/// <summary>
/// Parameterless callback used by popups, dice animations and the cube button.
/// </summary>
public delegate void MainDelegate();
