using UnityEngine;
using DG.Tweening;

public class SplitShellChildBullet : AbstractBullet
{
    public override void InitBullet(AbstractBullet bullet)
    {
        base.InitBullet(bullet);
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        InitBullet(this);
        // Passing null means the child only expires on its timer, with nothing fired afterwards.
        StartDestroyBulletByTimer(null);
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
