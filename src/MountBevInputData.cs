/*
 * Serializable holder that passes the mount model into behavior-tree nodes.
 */
using System;

[Serializable]
public class MountBevInputData
{
	public TamedEntityModel entity;
}
