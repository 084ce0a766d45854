/*
 * Static helpers for Unity objects: an in-place list shuffle, single-component setters for world
 * position, local scale, world Euler angles and material vector or colour properties, and
 * name-based hierarchy searches. Each setter reads the current value, replaces one component and
 * writes the whole value back, because Unity hands these values out as structs and changing a
 * field of the copy would not reach the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class Utils
{
	
	/// <summary>
	/// Fisher–Yates shuffle: walks from the end, swapping each slot with a random index at or below
	/// it; for three items, slot 2 swaps with 0–2, then slot 1 with 0–1. Lists of zero or one item
	/// are left as they are.
	/// </summary>
	public static void ShuffleList<T>(this IList<T> list)
	{
		var rnd = new System.Random();
		var count = list.Count;
		while (count > 1)
		{
			count--;
			int rndIndex = rnd.Next(count + 1);
			
			var value = list[rndIndex];
			list[rndIndex] = list[count];
			list[count] = value;
		}
	}
	
    #region Position

	/// <summary>
	/// Sets the world position, not the local one.
	/// </summary>
	public static void SetX(GameObject obj, float x)
	{
		var position = obj.transform.position;
		obj.transform.position = new Vector3(x, position.y, position.z);
	}

	public static void SetY(GameObject obj, float y)
	{
		var position = obj.transform.position;
		obj.transform.position = new Vector3(position.x, y, position.z);
	}

    public static void SetZ(GameObject obj, float z)
    {
        var position = obj.transform.position;
        obj.transform.position = new Vector3(position.x, position.y, z);
    }

	#endregion

    #region Material params

	public static void SetMParamX(GameObject obj, string param, float x)
	{
		var renderer = obj.GetComponent<Renderer>();
		// Only the first material changes; renderer.materials gives this renderer its own material
		// instances.
		var mat = renderer.materials[0];
		// The cast drops w, and writing a Vector3 back stores w as 0.
		var paramv = (Vector3) mat.GetVector(param);
		mat.SetVector(param, new Vector3(x, paramv.y, paramv.z));
	}
	
	public static void SetMParamY(GameObject obj, string param, float y)
	{
		var renderer = obj.GetComponent<Renderer>();
		var mat = renderer.materials[0];
		var paramv = (Vector3) mat.GetVector(param);
		mat.SetVector(param, new Vector3(paramv.x, y, paramv.z));
	}
	
	public static void SetMParamZ(GameObject obj, string param, float z)
	{
		var renderer = obj.GetComponent<Renderer>();
		var mat = renderer.materials[0];
		var paramv = (Vector3) mat.GetVector(param);
		mat.SetVector(param, new Vector3(paramv.x, paramv.y, z));
	}

	public static void SetMParamR(GameObject obj, string param, float r)
	{
		var renderer = obj.GetComponent<Renderer>();
		var mat = renderer.materials[0];
		var colour = mat.GetColor(param);
		mat.SetColor(param, new Color(r, colour.g, colour.b, colour.a));
	}

	public static void SetMParamG(GameObject obj, string param, float g)
	{
		var renderer = obj.GetComponent<Renderer>();
		var mat = renderer.materials[0];
		var colour = mat.GetColor(param);
		mat.SetColor(param, new Color(colour.r, g, colour.b, colour.a));
	}

	public static void SetMParamB(GameObject obj, string param, float b)
	{
		var renderer = obj.GetComponent<Renderer>();
		var mat = renderer.materials[0];
		var colour = mat.GetColor(param);
		mat.SetColor(param, new Color(colour.r, colour.g, b, colour.a));
	}

	public static void SetMParamA(GameObject obj, string param, float a)
	{
		var renderer = obj.GetComponent<Renderer>();
		var mat = renderer.materials[0];
		var colour = mat.GetColor(param);
		mat.SetColor(param, new Color(colour.r, colour.g, colour.b, a));
	}

    #endregion
	
    #region Scale

	/// <summary>
	/// Works on localScale, unlike the position setters, which use world position.
	/// </summary>
	public static void SetScaleX(GameObject obj, float x)
	{
		var scale = obj.transform.localScale;
		obj.transform.localScale = new Vector3(x, scale.y, scale.z);
	}
	
	public static void SetScaleY(GameObject obj, float y)
	{
		var scale = obj.transform.localScale;
		obj.transform.localScale = new Vector3(scale.x, y, scale.z);
	}

    public static void SetScaleZ(GameObject obj, float z)
    {
        var scale = obj.transform.localScale;
        obj.transform.localScale = new Vector3(scale.x, scale.y, z);
    }

    #endregion
    
    #region Euler

    public static void SetEulerX(GameObject obj, float x)
    {
        // Unity normalises angles when read back, so a value of -10 set earlier may come back as
        // 350.
        var euler = obj.transform.eulerAngles;
        obj.transform.eulerAngles = new Vector3(x, euler.y, euler.z);
    }

    public static void SetEulerY(GameObject obj, float y)
    {
        var euler = obj.transform.eulerAngles;
        obj.transform.eulerAngles = new Vector3(euler.x, y, euler.z);
    }

    public static void SetEulerZ(GameObject obj, float z)
    {
        var euler = obj.transform.eulerAngles;
        obj.transform.eulerAngles = new Vector3(euler.x, euler.y, z);
    }

    #endregion
    
    #region Hierarchy

    public static void AddChild(GameObject child, GameObject parent)
    {
        // Setting parent this way keeps the child's world position.
        child.transform.parent = parent.transform;
    }
    
    public static GameObject getChildGameObject(GameObject fromGameObject, string withName)
    {
        return getChildGameObject(fromGameObject, withName, false);
    }

    public static GameObject getChildGameObject(GameObject fromGameObject, string withName, bool includeInactive)
    {
        // GetComponentsInChildren includes the starting object itself, so that object is returned
        // when its own name matches; otherwise the first match in search order wins, or null if
        // there is none.
        Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>(includeInactive);
        foreach (Transform t in ts)
        {
            if (t.gameObject.name == withName)
            {
                return t.gameObject;
            }
        }
        return null;
    }

    public static GameObject getChildGameObject(GameObject fromGameObject, string withName, bool includeInactive, bool deepSearch)
    {
        Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>(includeInactive);
        foreach (Transform t in ts)
        {
            if (t.gameObject.name == withName)
            {
                // With deepSearch false only direct children are accepted, so a deeper object with
                // the same name is passed over.
                if (deepSearch || t.parent == fromGameObject.transform)
                {
                    return t.gameObject;
                }
            }
        }
        return null;
    }
    
    public static List<Transform> getChildrenInObject(GameObject fromGameObject, bool includeInactive)
    {
        List<Transform> list = new List<Transform>();
        Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>(includeInactive);
        foreach (Transform t in ts)
        {
            // Keeps only direct children; the object itself is left out because it is not its own
            // parent.
            if (t.parent == fromGameObject.transform)
            {
                list.Add(t);
            }
        }
        return list;
    }

    public static void setActiveRecursively(GameObject fromGameObject, bool active, bool includeSelf)
    {
        if (fromGameObject == null)
            return;

        // Always includes inactive objects, so descendants that are already inactive are reached
        // too; includeSelf decides whether the root is switched.
        Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in ts)
        {
            if (t.gameObject != fromGameObject || includeSelf)
            {
                t.gameObject.SetActive(active);
            }
        }
    }
    

    #endregion
}
