/*
 * Makes a light flicker while _active is set. Update starts or stops one coroutine, which ramps
 * the intensity toward a target at _vitesseFade per second, then waits _intervale seconds and
 * picks a new target. By default each target is random between _minimume and _maximum. _upAndDown
 * alternates rising and falling toward random targets, and _onOff alternates between 1 and 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class Intensite : MonoBehaviour
{
    [Range(0f, 20f)]public float _vitesseFade =1;
    [Range(1f, 80f)] public float _maximum;
    [Range(1f, 100f)] public float _minimume;
    [Range(1f, 80f)] public float _intervale;
    public bool _active;
    private Light _lumiere;
    private Coroutine _coroutine;

    public bool _upAndDown;

    public bool _onOff;
    private float _cible;
    
    // Start is called before the first frame update
    void Start()
    {
        _lumiere = gameObject.GetComponent<Light>();
        // The first target is _maximum, or 1 in on/off mode.
        if (!_onOff)
        {
            _cible = _maximum;
        }
        else if( _onOff)
        {
            _cible = 1;
        }
        else
        {
            _cible = 0;
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        if (_active && _coroutine == null)
        {
            _coroutine = StartCoroutine(Vascillement());
        }
        else if (!_active && _coroutine != null)
        {
            StopCoroutine(_coroutine);
            _coroutine = null;
        }
    }
    private System.Collections.IEnumerator Vascillement()
    {
        while (_active)
        {
            if (!_upAndDown && !_onOff)
            {
                _cible = Random.Range(_minimume, _maximum);
            }
            yield return new WaitForFixedUpdate();
            // A rising ramp stops just above the target. With _vitesseFade at 2, going from 0 to 1
            // takes about half a second.
            if (_lumiere.intensity <= _cible)
            {
                while (_lumiere.intensity <= _cible)
                {
                    _lumiere.intensity += Time.deltaTime * _vitesseFade;
                    yield return new WaitForFixedUpdate();
                }
                if (_upAndDown)
                {
                    // After a rise, the next target lies between _minimume and the level just
                    // reached, so the light falls next.
                    _cible = Random.Range(_minimume, _cible);
                }
                else if (_onOff)
                {
                    _cible = 0;
                }
            }
            else
            {
                while (_cible <= _lumiere.intensity)
                {
                    _lumiere.intensity -= Time.deltaTime * _vitesseFade;
                    yield return new WaitForFixedUpdate();
                }
                if (_upAndDown)
                {
                    // After a fall, the next target lies between the level reached and _maximum,
                    // so the light rises next.
                    _cible = Random.Range(_cible, _maximum);
                }
                else if (_onOff)
                {
                    _cible = 1;
                }
            }
            yield return new WaitForSeconds(_intervale);
        }
        
    }
}
