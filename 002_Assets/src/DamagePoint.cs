/*
 * Holds a damage amount and optional callbacks and forwards calls to them. SingleBang and
 * MultiBang pass the stored damage to the callbacks SetDamage registered, and Highlight passes its
 * flag on; an unset callback turns the call into a no-op.
 */
using System;
using UnityEngine;
using UnityEngine.Internal;

public class DamagePoint:MonoBehaviour
{
    System.Action<int> _singleBang;
    System.Action<int> _multiBang;
    System.Action<bool> _highlight;
    protected int _damage = 1;
    public virtual void OnDestroy()
    {
        _singleBang = null;
        _multiBang = null;
        _highlight = null;
    }

    //강제형변환 하지마.
    public virtual void SetDamage(int damage
        , System.Action<int> singleBang=null
        , System.Action<int> multiBang = null
    )
    {
        // Each call replaces both callbacks, so leaving one out clears it.
        _damage = damage;
        _singleBang = singleBang; 
        _multiBang = multiBang;
    }

    public virtual void SetHighlight(System.Action<bool> hightlight)
    {
        _highlight = hightlight;
    }

    public virtual void SingleBang()
    {
        if( _singleBang != null)
        {
            _singleBang.Invoke(_damage);
        }
    }

    public virtual void MultiBang()
    {
        if( _multiBang != null)
        {
            _multiBang.Invoke(_damage);
        }
    }

    public virtual void Highlight(bool bShow)
    {
        if(_highlight != null)
        {
            _highlight.Invoke(bShow);
        }
    }
}
