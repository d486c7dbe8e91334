/*
 * Pools particle systems by type and keeps at most one running per position key. The public Create
 * only queues a request under a lock; Update later drains the queue on the component's update.
 * Each Update first recycles in-use particles farther than recycleRadius from the player, then
 * builds the queued ones, reusing stored systems before instantiating new prefabs. Recycle moves a
 * system from the in-use dictionary back to the stored list, stopping, clearing and deactivating
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleController : MonoInstance<ParticleController>
{
	/// <summary>
	/// Sizes both per-type tables, so every ParticleType cast to int must be below this count.
	/// </summary>
	public const int ParticleCount = 2;

	private class ParticleCreateRequest
	{
		public ParticleType type;
		public Vector3i posKey;
		public Vector3 pos;

		public ParticleCreateRequest (ParticleType type, Vector3i posKey, Vector3 pos)
		{
			this.type = type;
			this.posKey = posKey;
			this.pos = pos;
		}
	}

	public GameObject[] prefabList;
	public List<ParticleSystem>[] storedParticleTable = new List<ParticleSystem>[ParticleCount];
	public Dictionary<Vector3i, ParticleSystem>[] usingParticleDictionary = new Dictionary<Vector3i, ParticleSystem>[ParticleCount];

	Queue<ParticleCreateRequest> createRequest;
	/// <summary>
	/// Keys are collected here before recycling because Recycle removes entries from the dictionary
	/// being enumerated, which cannot change during a foreach.
	/// </summary>
	List<Vector3i> particlesToRemove;

	/// <summary>
	/// Particles are recycled once their distance from the player exceeds this value;
	/// ResetRecycleDistance recomputes it.
	/// </summary>
	int recycleRadius = 64;

	void Awake ()
	{
		base.Awake();
		for (int i = 0; i < storedParticleTable.Length; i++)
		{
			storedParticleTable[i] = new List<ParticleSystem>();
			usingParticleDictionary[i] = new Dictionary<Vector3i, ParticleSystem>();
		}

		createRequest = new Queue<ParticleCreateRequest>();
		particlesToRemove = new List<Vector3i>();
	}

	public void ResetRecycleDistance (int width)
	{
		// Integer division halves the width: a width of 6 or 7 gives (3 + 2) * 16 = 80.
		recycleRadius = (width / 2 + 2) * 16;
	}

	void Update ()
	{
		// 플레이어의 주변에 있는 파티클만 업데이트 하기 위한 위치 값
		Vector3 playerPos = MonoInstance<World>.instance.player.pos;

		// 파티클에 대해서...
		for (int i = 0; i < storedParticleTable.Length; i++)
		{
			// 범위를 벗어나는 파티클을 리스트에 담는다.
			foreach (var item in usingParticleDictionary[i])
			{
				if (DistanceFromPlayer(item.Key, playerPos) > recycleRadius)
					particlesToRemove.Add(item.Key);
			}

			// 범위를 벗어나는 리스트를 넣는다.
			for (int j = 0; j < particlesToRemove.Count; j++)
			{
				Recycle((ParticleType)i, particlesToRemove[j]);
			}
			// The scratch list is cleared after each type so the next type does not recycle these
			// keys again.
			particlesToRemove.Clear();
		}

		// 파티클 생성
		lock (createRequest)
		{
			while (createRequest.Count > 0)
			{
				Create(createRequest.Dequeue());
			}
		}
	}

	/// <summary>
	/// Returns the larger of the x and z gaps and ignores y. For example, key (100, 5, 40) with
	/// centerAxis (20, 0, 0) becomes (80, 5, 40); with the player at x 70, z 10 the gaps are 10 and
	/// 30, giving 30.
	/// </summary>
	float DistanceFromPlayer (Vector3i pos, Vector3 playerPos)
	{
		pos -= MonoInstance<World>.instance.centerAxis;
		return Mathf.Max(Mathf.Abs(pos.x - playerPos.x), Mathf.Abs(pos.z - playerPos.z));
	}

	public void Create (ParticleType type, Vector3i posKey, Vector3 pos)
	{
		lock (createRequest)
		{
			createRequest.Enqueue(new ParticleCreateRequest(type, posKey, pos));
		}
	}

	private void Create (ParticleCreateRequest request)
	{
		ParticleType type = request.type;
		Vector3i posKey = request.posKey;
		Vector3 pos = request.pos;

		// 이미 파티클이 가동중이면 return
		int typeInt = (int)type;
		List<ParticleSystem> storedParticles = storedParticleTable[typeInt];
		Dictionary<Vector3i, ParticleSystem> usingParticle = usingParticleDictionary[typeInt];
		ParticleSystem particle = null;
		// A second request for a key that is already running is dropped, so each type has one
		// particle per key.
		if (usingParticle.ContainsKey(posKey)) return;

		// 사용 가능한 파티클을 찾고 저장소에서 꺼낸다.
		if (storedParticles.Count > 0)
		{
			// Takes the first stored system; any stored one will do because each was stopped and
			// cleared on recycling.
			particle = storedParticles[0];
			storedParticles.RemoveAt(0);
		}
		// 없으면 새로 생성한다.
		else
		{
			// 오브젝트를 생성한다.
			GameObject obj = Instantiate(prefabList[typeInt]) as GameObject;
			obj.transform.parent = transform;

			// 생성한 오브젝트에서 파티클을 참조한다.
			particle = obj.transform.particleSystem;
		}

		particle.transform.position = pos;
		// Reactivation is needed because Recycle deactivates stored systems.
		particle.gameObject.SetActiveRecursively(true);
		particle.Play();
		usingParticle.Add(posKey, particle);
	}

	public void Recycle (ParticleType type, Vector3i posKey)
	{
		// 파티클이 가동중이지 않으면 return
		int typeInt = (int)type;
		List<ParticleSystem> storedParticles = storedParticleTable[typeInt];
		Dictionary<Vector3i, ParticleSystem> usingParticle = usingParticleDictionary[typeInt];
		// Recycling a key that is not in use does nothing.
		if (!usingParticle.ContainsKey(posKey)) return;

		// 파티클을 사용 중인 목록에서 사용 가능한 목록으로 옮긴다.
		ParticleSystem particle = usingParticle[posKey];
		usingParticle.Remove(posKey);
		storedParticles.Add(particle);

		// 파티클의 형태가 바뀌지 않도록 파티클을 리셋하고 비활성화한다.
		particle.Stop();
		particle.Clear();
		particle.gameObject.SetActiveRecursively(false);
	}

	public void RecycleAllUnused ()
	{
		// Recycles every in-use particle of every type, whatever its distance, reusing the scratch
		// list the same way Update does.
		for (int i = 0; i < storedParticleTable.Length; i++)
		{
			foreach (var item in usingParticleDictionary[i])
			{
				particlesToRemove.Add(item.Key);
			}

			for (int j = 0; j < particlesToRemove.Count; j++)
			{
				Recycle((ParticleType)i, particlesToRemove[j]);
			}
			particlesToRemove.Clear();
		}
	}
}
