using UnityEngine;
using Rand = UnityEngine.Random;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Security.Cryptography;
	
/// <summary>
/// Extension methods must be declared in a non-generic static class like this one.
/// </summary>
public static class CW
{
	public static float screenAspect{get; private set;}
	
	public static Vector3 NewV3(float f)
	{	//This basic extension allows for rapid creation of a Vector3 objects
		//if you want one with only a single component populated.
		return new Vector3(f,f,f);
	}
	
	public static Vector3 NewV3_X(float f)
	{	//Similar variant of the above
		return new Vector3(f,0,0);
	}
	
	public static Vector3 NewV3_Y(float f)
	{	//Similar variant of the above
		return new Vector3(0,f,0);
	}
	
	public static Vector3 NewV3_Z(float f)
	{	//Similar variant of the above
		return new Vector3(0,0,f);
	}
	
	public static Color NewColor(float rgb, float alpha)
	{
		return new Color(rgb,rgb,rgb,alpha);
	}
	
	public static Color NewColor(Color original, float alpha)
	{
		return new Color(original.r, original.g, original.b, alpha);
	}
	
	public static Color NewAlpha(this Color c, float alpha)
	{
		return CW.NewColor(c, alpha);
	}
	
	public static int Clamp(this int i, int lowClamp, int highClamp)
	{
		// If lowClamp is greater than highClamp, highClamp wins: 5.Clamp(10, 3) gives 3.
		return i > highClamp ? highClamp : i < lowClamp ? lowClamp : i;
	}
	
	public static int Sign(this int i)
	{
		// Zero counts as positive: 0.Sign() gives 1.
		return i < 0 ? -1 : 1;
	}
	
	public static int MatchSign(this int i, int intToMatch)
	{
		// Negates i whenever intToMatch is negative, whatever i's own sign: (-3).MatchSign(-5)
		// gives 3.
		return intToMatch < 0 ? -1*i : 1*i;
	}
	
	public static float Clamp(this float f, float lowClamp, float highClamp)
	{	//this is the extended version of a clamp function.  Calling this off the float itself as "float.Clamp(args)" will yield a similar result to "Mathf.Clamp(float,args)"
		return f > highClamp ? highClamp : f < lowClamp ? lowClamp : f;
	}
	
	/// <summary>
	/// The result is spread evenly around theFloat: 100.VaryBy(0.2f) falls between 90 and 110.
	/// </summary>
	public static float VaryBy(this float theFloat, float percentVariance)
	{
		float randValue = Rand.value * percentVariance * theFloat;
		return theFloat + randValue - (percentVariance * theFloat * 0.5f);
	}
	
	public static float Sign(this float f)
	{
		return f < 0 ? -1 : 1;
	}
	
	public static float MatchSign(this float f, float floatToMatch)
	{
		return floatToMatch < 0 ? -1f*f : 1f*f;
	}
	
	public static string EveryOther(this string stringA, string stringB)
	{	//This function combines 2 strings into one by taking letters one at a time from one, then another, and 
		//sewing them together to form a new string.  Any leftover letters will be attached at the end.
		string s = string.Empty;
		// For example, "abc" with "12" gives "a1b2c". A null argument throws.
		int indexMax_A = stringA.Length;
		int indexMax_B = stringB.Length;
		int indexMax = indexMax_A;
		if (indexMax_B > indexMax)
		{
			indexMax = indexMax_B;
		}
		for (int i = 0; i < indexMax; i++)
		{
			if (i < indexMax_A)
			{
				s += stringA[i];
			}
			if (i < indexMax_B)
			{
				s += stringB[i];
			}
		}
		
		return s;
	}
	
	//Transform Extensions - must be in the Static class where they are called from.
	public static void Set_X(float xVal, Transform t)
	{
		// Sets the world position. The SetLocal_ variants below set localPosition instead.
		t.position = new Vector3(xVal,t.position.y,t.position.z);
	}
	
	public static void Set_X(this Transform t, float xVal)
	{
		CW.Set_X(xVal,t);
	}
	
	public static void Set_X(this GameObject go, float xVal)
	{
		CW.Set_X(xVal, go.transform);
	}
	
	
	public static void Set_Y(float yVal, Transform t)
	{
		t.position = new Vector3(t.position.x,yVal,t.position.z);
	}
	
	public static void Set_Y(this Transform t, float yVal)
	{
		CW.Set_Y(yVal,t);
	}
	
	public static void Set_Y(this GameObject go, float yVal)
	{
		CW.Set_Y(yVal, go.transform);
	}
	
	
	public static void Set_Z(float zVal, Transform t)
	{
		t.position = new Vector3(t.position.x,t.position.y,zVal);
	}
	
	public static void Set_Z(this Transform t, float zVal)
	{
		CW.Set_Z(zVal,t);
	}
	
	public static void Set_Z(this GameObject go, float zVal)
	{
		CW.Set_Z(zVal, go.transform);
	}
	
	
	
	public static void Set_XY(float xVal, float yVal, Transform t)
	{
		t.position = new Vector3(xVal,yVal,t.position.z);
	}
	
	public static void Set_XY(this Transform t, float xVal, float yVal)
	{
		CW.Set_XY(xVal,yVal,t);
	}
	
	public static void Set_XY(this GameObject go, float xVal, float yVal)
	{
		CW.Set_XY(xVal, yVal, go.transform);
	}
	
	
	
	public static void Set_XZ(float xVal, float zVal, Transform t)
	{
		t.position = new Vector3(xVal, t.position.y, zVal);
	}
	
	public static void Set_XZ(this Transform t, float xVal, float zVal)
	{
		CW.Set_XZ(xVal,zVal,t);
	}
	
	public static void Set_XZ(this GameObject go, float xVal, float zVal)
	{
		CW.Set_XZ(xVal, zVal, go.transform);
	}
	
	
	public static void SetLocal_X(float xVal, Transform t)
	{
		t.localPosition = new Vector3(xVal,t.localPosition.y,t.localPosition.z);
	}
	
	public static void SetLocal_X(this Transform t, float xVal)
	{
		CW.SetLocal_X(xVal,t);
	}
	
	public static void SetLocal_X(this GameObject go, float xVal)
	{
		CW.SetLocal_X(xVal, go.transform);
	}
	
	
	public static void SetLocal_Y(float yVal, Transform t)
	{
		t.localPosition = new Vector3(t.localPosition.x,yVal,t.localPosition.z);
	}
	
	public static void SetLocal_Y(this Transform t, float yVal)
	{
		CW.SetLocal_Y(yVal,t);
	}
	
	public static void SetLocal_Y(this GameObject go, float yVal)
	{
		CW.SetLocal_Y(yVal, go.transform);
	}
	
	
	public static void SetLocal_Z(float zVal, Transform t)
	{
		t.localPosition = new Vector3(t.localPosition.x,t.localPosition.y,zVal);
	}
	
	public static void SetLocal_Z(this Transform t, float zVal)
	{
		CW.SetLocal_Z(zVal,t);
	}
	
	public static void SetLocal_Z(this GameObject go, float zVal)
	{
		CW.SetLocal_Z(zVal, go.transform);
	}
	
	
	
	public static void SetLocal_XY(float xVal, float yVal, Transform t)
	{
		t.localPosition = new Vector3(xVal,yVal,t.localPosition.z);
	}
	
	public static void SetLocal_XY(this Transform t, float xVal, float yVal)
	{
		CW.SetLocal_XY(xVal,yVal,t);
	}
	
	public static void SetLocal_XY(this GameObject go, float xVal, float yVal)
	{
		CW.SetLocal_XY(xVal, yVal, go.transform);
	}
	
	
	
	public static void SetLocal_XZ(float xVal, float zVal, Transform t)
	{
		t.localPosition = new Vector3(xVal, t.localPosition.y, zVal);
	}
	
	public static void SetLocal_XZ(this Transform t, float xVal, float zVal)
	{
		CW.SetLocal_XZ(xVal,zVal,t);
	}
	
	public static void SetLocal_XZ(this GameObject go, float xVal, float zVal)
	{
		CW.SetLocal_XZ(xVal, zVal, go.transform);
	}
	
	
	public static void SetLocalScale(float scaleVal, Transform t)
	{
		t.localScale = new Vector3(scaleVal,scaleVal,scaleVal);
	}
	
	public static void SetLocalScale(this Transform t, float scaleVal)
	{
		CW.SetLocalScale(scaleVal,t);
	}
	
	public static void SetLocalScale(this GameObject go, float scaleVal)
	{
		CW.SetLocalScale(scaleVal, go.transform);
	}
	
	/// <summary>
	/// Negates the chosen scale axes, so calling it twice with the same flags restores the scale.
	/// </summary>
	public static void InvertByAxis(this Transform t, bool invertX, bool invertY, bool invertZ)
	{
		Vector3 s = t.localScale;
		if (invertX)
		{
			s = new Vector3(s.x*-1,s.y,s.z);
		}
		else
		{
			s = new Vector3(s.x,s.y,s.z);
		}
		if (invertY)
		{
			s = new Vector3(s.x,s.y*-1,s.z);
		}
		else
		{
			s = new Vector3(s.x,s.y,s.z);
		}
		if (invertZ)
		{
			s = new Vector3(s.x,s.y,s.z*-1);
		}
		else
		{
			s = new Vector3(s.x,s.y,s.z);
		}
		t.localScale = s;
	}
	
	
	public static void SetLayerRecursively(this GameObject go, int newLayer)
	{
		// The result includes the object itself, but skips inactive children.
		foreach (Transform t in go.GetComponentsInChildren<Transform>())
		{
			t.gameObject.layer = newLayer;
		}
	}
	
	public static void SetLayerRecursively(this Transform t, int newLayer)
	{
		foreach (Transform childTransform in t.GetComponentsInChildren<Transform>())
		{
			childTransform.gameObject.layer = newLayer;
		}
	}
	
	public static GameObject NewGO(string goPath)
	{	//This is the base variant of the following, used when making new instances off a resources path.
		// goPath is relative to a Resources folder. The as cast gives null if the loaded asset is
		// not a GameObject.
		return GameObject.Instantiate(Resources.Load(goPath)) as GameObject;
	}
	
	public static GameObject NewGO(string goPath, Vector3 newPosition)
	{	//This overload is provided for use when speed is a factor, and you know the
		//new object will not need to be stored immediately inside the parent component.
		GameObject g = CW.NewGO(goPath);
		g.transform.position = newPosition;
		return g;
	}
	
	public static GameObject NewGO(string goPath, Transform newParent)
	{	//This overload is provided for use when speed is a factor, and you know the
		//new object will not need to be stored immediately inside the parent component.
		GameObject g = CW.NewGO(goPath);
		// Setting parent keeps the world position, so the overload below sets the local position
		// after parenting.
		g.transform.parent = newParent;
		return g;
	}
	
	public static GameObject NewGO(string goPath, Transform newParent, Vector3 newPosition)
	{	
		GameObject g = CW.NewGO(goPath, newParent);
		g.transform.localPosition = newPosition;
		return g;
	}
	
	public static T NewGO<T> (string goPath) where T : Component
	{	/*Type of Component must be provided with this extended variant of the NewGO().
		 *This version should only be used when it is not known which component is required to be for the 
		 *GameObject to run.  Otherwise, the GetComponent function is recommended.  This function is less costly as it doesn't 
		 *guarantee it will work the first time like AddComponent can, so the second GetComponent call is necessary here as a fallback*/
		
		GameObject go = NewGO(goPath);
		// If the prefab lacks T, a warning is logged and a new T is added.
		T t = go.GetComponent<T>();
		if (t != null)
		{
			return t;
		}
		else
		{
			Debug.LogWarning("Could not get the component after object creation.  Adding new instance of " + typeof(T).Name + " to " + go.name);
			t = go.AddComponent<T>();
			return t;
		}
	}
	
	public static T NewGO<T> (string goPath, Transform newParent) where T : Component
	{
		GameObject go = NewGO(goPath);
		go.transform.parent = newParent;
		T t = go.GetComponent<T>();
		if (t != null)
		{
			return t;
		}
		else
		{
			Debug.LogWarning("Could not get the component after object creation.  Adding new instance of " + typeof(T).Name + " to " + go.name);
			t = go.AddComponent<T>();
			return t;
		}
	}
	
	public static T NewComponentGO<T>() where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name + "_GO");
		go.AddComponent<T>();
		return go.GetComponent<T>();
	}
	
	public static T NewComponentGO<T>(string newName) where T : Component
	{
		GameObject go = new GameObject(newName);
		go.AddComponent<T>();
		return go.GetComponent<T>();
	}
	
	public static T NewComponentGO<T>(Transform newParent) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name + "_GO");
		go.transform.parent = newParent;
		go.AddComponent<T>();
		return go.GetComponent<T>();
	}
	
	//Generic List/Array Help Extensions
	public static List<T> RemoveLast<T>(this List<T> inputList)
	{
		// On an empty list this only logs. The same list is returned so calls can be chained.
		if (inputList.Count > 0)
		{
			inputList.RemoveAt(inputList.Count-1);
		}
		else
		{
			Debug.LogWarning("No items in list.");
		}
		
		return inputList;
	}
	
	public static T[] CopyAppend<T>(this T[] inputArray, T newItem)
	{
		// Always returns a new array one longer than the input; the input is left unchanged.
		T[] outArray = new T[inputArray.Length+1];
		Array.Copy(inputArray, outArray, inputArray.Length);
		outArray[outArray.Length-1] = newItem;
		return outArray;
	}
	
	public static T RandomItem<T>(this T[] inputArray)
	{
		// The int Range excludes its top value, so every index is reachable. An empty array
		// throws.
		return inputArray[Rand.Range(0, inputArray.Length)];
	}
	
	public static T RandomItem<T>(this List<T> inputList)
	{
		return inputList[Rand.Range(0, inputList.Count)];
	}
	
	public static T RandomEnum<T>()
	{	
		// Every declared value is equally likely, and an enum value with two names counts twice.
		T[]a_obj = (T[])Enum.GetValues(typeof(T));
		return RandomItem(a_obj);
	}
	
	public static T[] SwapItems<T>(this T[] inputArray, int indexA, int indexB)
	{
		// Swaps in place. An index out of range leaves the array unchanged and logs a warning.
		if (indexA >= 0 && indexB >= 0 && indexA < inputArray.Length && indexB < inputArray.Length)
		{
			T item = inputArray[indexA];
			inputArray[indexA] = inputArray[indexB];
			inputArray[indexB] = item;
		}
		else
		{
			Debug.LogWarning("No array switch made.  At least one of the provided index values was out of range.");
		}
		return inputArray;
	}
	
	public static List<T> SwapItems<T>(this List<T> inputList, int indexA, int indexB)
	{
		if (indexA >= 0 && indexB >= 0 && indexA < inputList.Count && indexB < inputList.Count)
		{
			T item = inputList[indexA];
			inputList[indexA] = inputList[indexB];
			inputList[indexB] = item;
		}
		else
		{
			Debug.LogWarning("No list switch made.  At least one of the provided index values was out of range.");
		}
		return inputList;
	}
	
	
	//List/Array null avoidance extensions
	/*These functions will return the appropriate cell data for an attempted "Last" call on an array
	 * This solves the problem of out of range issues when you want to just get the last value of an array,
	 * or the last non-null-referenced array, but you don't know if there are actually any items in the 
	 * list in the first place, or whether there is anything there that isn't null.
	 * If they cannot be found, returns null.
	 * Available for both Arrays and Lists*/
	
	public static T Last<T>(this T[] theArray)
	{
		int longestLength = theArray.Length;
		if (longestLength > 0)
		{
			// An empty array gives default(T): null for reference types, 0 for numbers.
			return theArray[longestLength-1];
		}
		else
		{
			return default(T);
		}
	}
	
	public static T Last<T>(this List<T> theList)
	{
		int longestLength = theList.Count;
		if (longestLength > 0)
		{
			return theList[longestLength-1];
		}
		else
		{
			return default(T);
		}
	}
	
	public static T LastNonNull<T>(this T[] theArray)
	{
		// Scans from the end. For value types no item is null, so the last item is returned.
		for (int i = (theArray.Length)-1; i >= 0; i--)
		{
			if (theArray[i] != null)
			{
				return theArray[i];
			}
		}
		//Fallback path in case nothing else is found
		return theArray.Last(); //Will return null
	}
	
	public static T LastNonNull<T>(this List<T> theList)
	{
		for (int i = (theList.Count)-1; i >= 0; i--)
		{
			if (theList[i] != null)
			{
				return theList[i];
			}
		}
		//Fallback path in case nothing else is found
		return theList.Last(); //Will return null
	}
	
	
	public static T[][] ToJaggedArray<T>(this List<List<T>> theList)
	{
		T[][] jaggedOut = new T[theList.Count][];
		for (int i = 0; i < theList.Count; i++)
		{
			// Each inner list is copied into its own array; a null inner list throws.
			jaggedOut[i] = theList[i].ToArray();
		}
		return jaggedOut;
	}
	
	public static T[] ValidateLength<T>(this T[] inputArray, int targetLength) where T : new()
	{	//Validation extensions for arrays and Lists
		/*Use these to ensure a given minimum length.
		  The functions will fill in new instantiations of the specified item
		  (provided there is a new() like above) up to the provided target length.
		  Excess items are left in place.*/
		if (inputArray == null)
		{
			inputArray = new T[0];
		}
		if (inputArray.Length < targetLength)
		{
			string d_Message = "Validation adding " + (targetLength - inputArray.Length).ToString() + " of type " + typeof(T).Name;
			Debug.Log(d_Message);
			T[] outArray = new T[targetLength];
			Array.Copy(inputArray, outArray, inputArray.Length);
			for (int i = inputArray.Length; i < targetLength; i = i + 1)
			{
				// default(T) is non-null only for value types, so structs get their default value
				// and classes get new T().
				outArray[i] = default(T) != null ? (default(T)) : (new T());
			}
			inputArray = outArray;
		}
		return inputArray;
	}
	
	public static List<T> ValidateLength<T>(this List<T> inputList, int targetLength) where T : new()
	{
		if (inputList == null)
		{
			inputList = new List<T>();
		}
		if (inputList.Count < targetLength)
		{
			string d_Message = "Validation adding " + (targetLength - inputList.Count).ToString() + " of type " + typeof(T).Name;
			Debug.Log(d_Message);
			for (int i = inputList.Count; i < targetLength; i = i + 1)
			{
				// Unlike the array version, this fills the same list in place.
				inputList.Add(default(T) != null ? (default(T)) : (new T()));
			}
		}
		return inputList;
	}
	//END of generic List/Array Extensions
	
	
	public static float ResetAspect()
	{	//Save general aspect ratio data - call once in Awake() and once in OnScreenResize()
		// Cast to float to avoid integer division: 1920x1080 gives about 1.78.
		return screenAspect = (float)Screen.width / (float)Screen.height;
	}
	
	public static Vector2 ScreenCoords(this Vector2 pixelVals)
	{	//Use this call to convert pixel values into aspect-normalized screen coordinates.
		//Will work regardless of screen size or aspect ratio, and also regardless of resizes.
		if (screenAspect <= 0)
		{
			CW.ResetAspect();
		}
		// Both axes end up in units of screen height: pixel (960, 540) on 1920x1080 gives about
		// (0.89, 0.5).
		Vector2 aspectNormalized = new Vector2((float)pixelVals.x/(float)Screen.width * screenAspect,(float)pixelVals.y/(float)Screen.height);
		return aspectNormalized;
	}
	
	public static Vector2 ScreenCoords(this Touch touch)
	{	//Use this alternative to the standard ScreenCoords to automatically calculate coordinates for a given touch.
		Vector2 coords = new Vector2(touch.position.x, touch.position.y);
		return CW.ScreenCoords(coords);
	}
	
	public static Vector2 ScreenCoords(this Vector3 pixelVals)
	{	//Same as above, but with a Vector3 (like many built-in functions need)...
		return CW.ScreenCoords(new Vector2(pixelVals.x,pixelVals.y));
	}
	
	//Random Chance function extensions - always random.
	public static bool Chance()
	{	//Base variant: executes with 50% probability
		return CW.Chance(0.5f);
	}
	
	public static bool Chance(float likelihood)
	{	//Overload for setting your own probability
		// A likelihood of 0 or less never returns true.
		if (Rand.value < likelihood)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	
	//MonoBehaviour enhancements
	public static void InvokeSafe(this MonoBehaviour m, Action action, float time)
	{
		// Only the method name is passed, so the action must be a method of m's own class. A
		// lambda or another object's method will not be found by name.
		m.Invoke(action.Method.Name, time);
	}
	
	public static void InvokeRepeatingSafe(this MonoBehaviour m, Action action, float time, float repeatRate)
	{
		m.InvokeRepeating(action.Method.Name, time, repeatRate);
	}
	
	public static void CancelInvokeSafe(this MonoBehaviour m, Action action)
	{
		m.CancelInvoke(action.Method.Name);
	}
	
	public static bool IsInvokingSafe(this MonoBehaviour m, Action action)
	{
		return m.IsInvoking(action.Method.Name);
	}
}
