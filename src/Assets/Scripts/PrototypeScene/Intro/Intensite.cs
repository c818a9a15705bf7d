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
    private float rand;
    
    // Start is called before the first frame update
    void Start()
    {
        _lumiere = gameObject.GetComponent<Light>();
        if (!_onOff)
        {
            rand = _maximum;
        }
        else if( _onOff)
        {
            rand = 1;
        }
        else
        {
            rand = 0;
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
                rand = Random.Range(_minimume, _maximum);
            }
            yield return new WaitForFixedUpdate();
            bool aEteChanger = false;
            if (_lumiere.intensity <= rand)
            {
                while (_lumiere.intensity <= rand)
                {
                    _lumiere.intensity += Time.deltaTime * _vitesseFade;
                    yield return new WaitForFixedUpdate();
                }
                if (_upAndDown)
                {
                    rand = Random.Range(_minimume, rand);
                    aEteChanger = !aEteChanger;
                }
                else if (_onOff)
                {
                    rand = 0;
                    aEteChanger = !aEteChanger;
                }
            }
            else
            {
                while (rand <= _lumiere.intensity)
                {
                    _lumiere.intensity -= Time.deltaTime * _vitesseFade;
                    yield return new WaitForFixedUpdate();
                }
                if (_upAndDown)
                {
                    rand = Random.Range(rand, _maximum);
                    aEteChanger = !aEteChanger;
                }
                else if (_onOff)
                {
                    rand = 1;
                    aEteChanger = !aEteChanger;
                }
            }
            yield return new WaitForSeconds(_intervale);
        }
        
    }
}
