/*
 * Pulses a 2D light between intensity 0 and 1 while _active is set, and ties a collider to the
 * light level: below _tresholdCollider the collider is off, above it the collider is on. The
 * collider is the PolygonCollider2D if it was active at start, otherwise the CircleCollider2D. In
 * the circle case an optional linked enemy is tagged Morphable while dark and Ennemie while lit.
 * Update starts or stops a single coroutine. After each ramp the coroutine waits _intervale
 * seconds, or one physics step when _pasIntervale is set, then reverses direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class OnOff : MonoBehaviour
{
    [Range(0f, 20f)] public float _vitesseFade = 1;

    [Range(0f, 1f)] public float _tresholdCollider = 0.3f;
    [Range(1f, 80f)] public float _intervale;
    public bool _active;
    private Light2D _lumiere;
    private Coroutine _coroutine;
    private bool _monte;
    public bool _pasIntervale;
    private bool _aEteChanger;
    private PolygonCollider2D _col;
    private CircleCollider2D _circleCol;
    private bool _estPolygone;
    public bool _estUnEnnemie;
    public GameObject _ennemie;
    void Start()
    {
        _lumiere = gameObject.GetComponent<Light2D>();
        _col = GetComponent<PolygonCollider2D>();
        _circleCol = GetComponent<CircleCollider2D>();
        // Decided once at start; enabling or disabling the polygon collider later doesn't change
        // which collider the pulse controls.
        _estPolygone = _col.isActiveAndEnabled;
        // An active light starts dark and rises first. An inactive one starts fully lit and falls
        // first once it is activated.
        if (_active)
        {
            _monte = true;
            _lumiere.intensity = 0;
            _aEteChanger = _active;
        }
        else
        {
            _lumiere.intensity = 1;
            _monte = false;
        }
    }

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
            if (_monte)
            {
                // The rise runs until the intensity passes 1, then snaps it to exactly 1. With
                // _vitesseFade at 1 and a threshold of 0.3, the collider comes back on about 0.3
                // seconds into a rise from 0.
                while (1 >= _lumiere.intensity)
                {
                    _lumiere.intensity += Time.deltaTime * _vitesseFade;
                    // A value exactly at the threshold takes this branch, so the collider is off
                    // at the threshold itself.
                    if (_lumiere.intensity <= _tresholdCollider)
                    {
                        
                        if (_estPolygone)
                        {
                            _col.enabled = false;
                        }
                        else
                        {
                            _circleCol.enabled = false;
                            if(_estUnEnnemie)
                            {
                                _ennemie.tag = "Morphable";
                            }
                        }
                    }
                    else if(_lumiere.intensity >= _tresholdCollider)
                    {
                        if (_estPolygone)
                        {
                            _col.enabled = true;
                        }
                        else
                        {
                            _circleCol.enabled = true;
                            if (_estUnEnnemie)
                            {
                                _ennemie.tag = "Ennemie";
                            }
                        }
                    }
                    yield return new WaitForFixedUpdate();
                }
                _lumiere.intensity = 1;
            }          
            else
            {
                // The fall mirrors the rise: it steps down until the intensity drops below 0, then
                // snaps it to 0.
                while (0 <= _lumiere.intensity)
                {
                    _lumiere.intensity -= Time.deltaTime * _vitesseFade;
                    if (_lumiere.intensity <= _tresholdCollider)
                    {
                        
                        if (_estPolygone)
                        {
                            _col.enabled = false;
                        }
                        else
                        {
                            _circleCol.enabled = false;
                            if (_estUnEnnemie)
                            {
                                _ennemie.tag = "Morphable";
                            }
                        }
                    }
                    else if (_lumiere.intensity >= _tresholdCollider)
                    {
                        if (_estPolygone)
                        {
                            _col.enabled = true;
                        }
                        else
                        {
                            _circleCol.enabled = true;
                            if (_estUnEnnemie)
                            {
                                _ennemie.tag = "Ennemie";
                            }
                        }
                    }
                    yield return new WaitForFixedUpdate();
                }
                _lumiere.intensity = 0;
            }
      
            // _monte flips only after this wait, so each ramp is followed by a pause before the
            // light turns around.
            if (!_pasIntervale)
            {
                yield return new WaitForSeconds(_intervale);
            }
            else
            {
                yield return new WaitForFixedUpdate();
            }
            _monte = !_monte;
        }

    }
}
