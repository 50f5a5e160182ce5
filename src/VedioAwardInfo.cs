/*
 * Bundles an award's icon, description and VedioAwardType, which VedioHintTip reads back from its
 * tip parameters.
 */
using DG.Tweening;
using UnityEngine;

public class VedioAwardInfo
{
    public Sprite icon;
    public string describe;
    public VedioAwardType type;
    public VedioAwardInfo(Sprite _icon, string _describe,VedioAwardType _type)
    {
        icon = _icon;
        describe = _describe;
        type = _type;
    }
}
