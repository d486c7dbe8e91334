/*
 * Shows a mount model that roams a small local area once it is unlocked. Awake builds a weighted
 * random behavior tree of wander, idle and optional eat nodes, with input data pointing back at
 * this model. Update ticks that tree, then moves the model along its yaw and clamps it to a local
 * box. SetNormal and SetShadowed swap materials and switch roaming on or off. Map size level 0
 * turns off the shadow, the saddle and all movement.
 */
using System;
using BehaviorTree;
using UnityEngine;

public class TamedEntityModel : MonoBehaviour
{
	public MeshRenderer[] bodyRenderer;

	public MeshRenderer saddleRenderer;

	public Material normalMaterial;

	public Material shadowedMaterial;

	public Material normalSaddleMaterial;

	public Material shadowedSaddleMaterial;

	public float speed = 1f;

	public bool hasEatAnimation;

	/// <summary>
	/// Duration range for the eat behavior, read only when hasEatAnimation is set at Awake.
	/// </summary>
	public Vector2 eatTimeInternal;

	public Vector2 velocity = new Vector2(0.3f, 0.1f);

	public EntityLivingAnimationController animationController;

	public Renderer shadowRenderer;

	private Transform entityTr;

	private bool isUnlocked;

	private BevNode bevRoot;

	private MountBevInputData bevInputData;

	/// <summary>
	/// Besides the materials, this enables roaming, since Update returns early while the model is
	/// locked.
	/// </summary>
	public void SetNormal()
	{
		foreach (MeshRenderer meshRenderer in bodyRenderer)
		{
			meshRenderer.sharedMaterial = normalMaterial;
		}
		saddleRenderer.sharedMaterial = normalSaddleMaterial;
		isUnlocked = true;
	}

	public void SetShadowed()
	{
		foreach (MeshRenderer meshRenderer in bodyRenderer)
		{
			meshRenderer.sharedMaterial = shadowedMaterial;
		}
		saddleRenderer.sharedMaterial = shadowedSaddleMaterial;
		isUnlocked = false;
	}

	public void Show()
	{
		base.gameObject.SetActiveRecursively(true);
		if (GlobalData.mapSizeLevel > 0)
		{
			base.animation.Play("walk");
		}
	}

	public void Hide()
	{
		base.gameObject.SetActiveRecursively(false);
	}

	private void Awake()
	{
		BevNodeWeightedRandomSelector bevNodeWeightedRandomSelector = new BevNodeWeightedRandomSelector(null);
		bevRoot = bevNodeWeightedRandomSelector;
		// Relative weights are 9 for wander and 3 for idle, plus 1 for eat when the model has an
		// eat animation.
		BevNode o_ChildNode = new MountAnimalBehavior_Wander(bevNodeWeightedRandomSelector, new Vector2(6f, 9f));
		bevNodeWeightedRandomSelector.AddChildNode(o_ChildNode, 9f);
		BevNode o_ChildNode2 = new MountAnimalBehavior_Idle(bevNodeWeightedRandomSelector, new Vector2(2f, 4f), MountAnimalBehavior_Idle.IdleAnimationType.Idle);
		bevNodeWeightedRandomSelector.AddChildNode(o_ChildNode2, 3f);
		if (hasEatAnimation)
		{
			BevNode o_ChildNode3 = new MountAnimalBehavior_Idle(bevNodeWeightedRandomSelector, eatTimeInternal, MountAnimalBehavior_Idle.IdleAnimationType.Eat);
			bevNodeWeightedRandomSelector.AddChildNode(o_ChildNode3, 1f);
		}
		bevInputData = new MountBevInputData();
		bevInputData.entity = this;
	}

	private void Start()
	{
		entityTr = base.transform;
		if (GlobalData.mapSizeLevel == 0)
		{
			shadowRenderer.enabled = false;
			saddleRenderer.enabled = false;
		}
	}

	private void Update()
	{
		if (!isUnlocked || GlobalData.mapSizeLevel == 0)
		{
			return;
		}
		// The tree is ticked only when its evaluation passes.
		if (bevRoot.Evaluate(bevInputData))
		{
			bevRoot.Tick(bevInputData, null);
		}
		float y = entityTr.localEulerAngles.y;
		Vector3 localPosition = entityTr.localPosition;
		// A heading of y degrees gives the direction (sin y, cos y) in the x-z plane, with each
		// axis scaled by velocity. For example, y = 90 moves along +x at speed * 0.3 per second
		// with the defaults.
		localPosition.x += Mathf.Sin(y * ((float)Math.PI / 180f)) * speed * Time.deltaTime * velocity.x;
		localPosition.z += Mathf.Cos(y * ((float)Math.PI / 180f)) * speed * Time.deltaTime * velocity.y;
		// Keeps the position within x -2..2 and z -1..1.5, with y pinned to 0.
		localPosition.x = Mathf.Clamp(localPosition.x, -2f, 2f);
		localPosition.y = 0f;
		localPosition.z = Mathf.Clamp(localPosition.z, -1f, 1.5f);
		entityTr.localPosition = localPosition;
	}
}
