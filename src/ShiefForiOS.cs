using System.Collections;

/// <summary>
/// iOS's review state, which hides fish and gives a review code there. This build is not for iOS,
/// so Server.s_tempActivecode and the hidden lists stay empty.
/// </summary>
public class ShiefForiOS : MonoSingleton<ShiefForiOS>
{
    public IEnumerator GetIOSScanState()
    {
        yield break;
    }
}
