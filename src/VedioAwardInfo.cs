using DG.Tweening;
using UnityEngine;

/// <summary>
/// Data passed through popup parameters: icon, description and reward type.
/// </summary>
public class VedioAwardInfo
{
    public Sprite icon;
    public string describe;
    public VedioAwardType type;
    public VedioAwardInfo(Sprite sp, string str,VedioAwardType ty)
    {
        icon = sp;
        describe = str;
        type = ty;
    }
}
