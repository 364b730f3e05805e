/*
 * Base class with empty virtual hooks for collider entry and exit and for water entry and exit;
 * subclasses such as Item_Star override them.
 */
using UnityEngine;

public class ItemBase : FieldObject 
{

	public virtual void OnEnterFieldCollider(FieldCollider.TYPE type_p)
	{
		
	}
	
	public virtual void OnExitFieldCollider(FieldCollider.TYPE type_p)
	{
		
	}
	
	public virtual void OnEnterWater()
	{
		
	}
	
	public virtual void OnExitWater()
	{
		
	}
}
