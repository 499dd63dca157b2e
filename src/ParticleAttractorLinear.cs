/*
 * Pulls the particles of one ParticleSystem toward a point 5 units above a target transform. Init
 * places the emitter and starts a coroutine, replacing any running one. The coroutine waits,
 * starts the system, waits again, then moves the particles every frame until the system stops
 * playing.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleAttractorLinear : MonoBehaviour
{
    [SerializeField] Transform _target;
    /// <summary>
    /// Buffer that is reallocated each frame to the system's maximum particle count.
    /// </summary>
    ParticleSystem.Particle[] _particles;
    Vector2[] _particleStartPosArr;
    ParticleSystem _ps;

    int _numParticlesAlive;

    Coroutine _particleRoutine;

    void Awake()
    {
        _ps = GetComponent<ParticleSystem>();
    }

    /// <summary>
    /// Calling again restarts the sequence from the new start position, so only one routine runs at
    /// a time.
    /// </summary>
    public void Init(Vector2 _startPos, float delay1 = 0f, float delay2 = 0f)
    {
        transform.position = _startPos;
        if (_particleRoutine != null)
        {
            StopCoroutine(_particleRoutine);
            _particleRoutine = null;
        }
        _particleRoutine = StartCoroutine(ParticleRoutine(delay1, delay2));
    }

	IEnumerator ParticleRoutine(float delay1, float delay2)
	{
        yield return new WaitForSeconds(delay1);
        _ps.Play();
        yield return new WaitForSeconds(delay2);

		// Snapshot of where each live particle sits once the second delay has passed.
		_particles = new ParticleSystem.Particle[_ps.main.maxParticles];
        _numParticlesAlive = _ps.GetParticles(_particles);
        _particleStartPosArr = new Vector2[_numParticlesAlive];
        for (int i = 0; i < _numParticlesAlive; i++)
        {
            _particleStartPosArr[i] = _particles[i].position;
        }

		while (_ps.isPlaying)
		{
      	  	_particles = new ParticleSystem.Particle[_ps.main.maxParticles];
	        _numParticlesAlive = _ps.GetParticles(_particles);

	        for (int i = 0; i < _numParticlesAlive; i++)
	        {
				float curRemainingTime = _particles[i].remainingLifetime;
				// The time used for the pull excludes the second delay, since particles moved only
				// after it.
				float particleLifetime = _particles[i].startLifetime - delay2;
                // Each frame the current position is eased toward the target by half the elapsed
                // fraction of lifetime. For example, with startLifetime 2, delay2 0.5 and 1.0
                // remaining, the fraction is (1.5-1.0)/1.5*0.5 ≈ 0.17. Because it starts from the
                // current position, each step builds on the last.
                _particles[i].position = EasingUtil.EaseVector3(EasingUtil.linear, _particles[i].position, _target.position + new Vector3(0, 5), (particleLifetime - curRemainingTime) / particleLifetime * 0.5f
				);
			}



	        // Writes back only the live count, so the buffer's extra slots are ignored.
	        _ps.SetParticles(_particles, _numParticlesAlive);

            yield return null;
        }
	}
}
