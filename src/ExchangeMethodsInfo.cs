using UnityEngine;

/// <summary>
/// ExchangeMethodsInfo is used to record the info about events that need difference methods exchanging a plane's mesh.
/// </summary>
public class ExchangeMethodsInfo
{
    /// <summary>
    /// Start and target positions are stored together with the method so an exchange animation can
    /// run between them.
    /// </summary>
    public Vector3 _startPos;
    public Vector3 _targetPos;
    public MergeMethods _methods;

    public ExchangeMethodsInfo(Vector3 startPos, Vector3 targetPos, MergeMethods methods)
    {
        _startPos = startPos;
        _targetPos = targetPos;
        _methods = methods;
    }
}
