/// <summary>
/// Carries the text parts of a post as five independent, freely settable strings, with no checks;
/// the constructor sets nothing, so every value starts null.
/// </summary>
public class FBPost
{
    #region Constructors
    public FBPost()
    {
    }
    #endregion

    #region Properties
    public string post_name
    {
        get;
        set;
    }
    public string post_caption
    {
        get;
        set;
    }
    public string post_description
    {
        get;
        set;
    }
    public string post_action_name
    {
        get;
        set;
    }
    public string post_action_link
    {
        get;
        set;
    }
    #endregion
}
