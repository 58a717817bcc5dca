/*
 * Static helpers shared across the game: grid direction tables and point constructors, a list
 * shuffle, a dash-list parser, XML attribute readers that fall back to defaults, a clamped
 * quadratic Bezier, a ratio-based random roll and a price formatter.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class F : MonoBehaviour
{
	/// <summary>
	/// Four side offsets in the order (0,-1), (1,0), (0,1), (-1,0); index+2 mod 4 is always the
	/// opposite side.
	/// </summary>
	public static TPoint[] dir=new TPoint[]{Point(0,-1),Point(1,0),Point(0,1),Point(-1,0)};
	
	/// <summary>
	/// Eight offsets around a cell, starting at (-1,-1); even indices are corners and odd indices
	/// are sides.
	/// </summary>
	public static TPoint[] dir8 = new TPoint[]{Point(-1,-1),Point(0,-1),Point(1,-1),Point(1,0),Point(1,1),Point(0,1),Point(-1,1),Point(-1,0)};
	
	public static TPoint Point(int iX,int iY)
	{
		return new TPoint{X=iX,Y=iY};
	}
	
	public static TPoint3 Point3(int iX,int iY,int iZ)
	{
		return new TPoint3{X=iX,Y=iY,Z=iZ};
	}
	
	public static TPointF PointF(float iX,float iY)
	{
		return new TPointF{X=iX,Y=iY};
	}
	
		/// <summary>
		/// In-place Fisher-Yates shuffle: walking n down from Count-1, each slot swaps with a
		/// random slot at or below it; lists of zero or one element stay unchanged.
		/// </summary>
		public static void Shuffle(ref List<TPoint> mass)
		{
			System.Random _random = new System.Random();
			int n = mass.Count;
			while (n > 1)
			{
				n--;
				int k = _random.Next(n + 1);
				TPoint value = mass[k];
				mass[k] = mass[n];
				mass[n] = value;
			}
		}
		
		/// <summary>
		/// Splits on '-', so "3-10-7" gives {3,10,7}; negative numbers cannot be written, and an
		/// empty segment, as in "3--7", makes Convert.ToInt32 throw.
		/// </summary>
		public static int[] StrToArrayOfInteger(string value)
		{   
			
			string[] values = value.Split('-');
			int size=values.Length;
			int[] res=new int[size];
			for(int i=0;i<size;i++)
			{
				res[i] = System.Convert.ToInt32(values[i]);
			}
			
			return res;
		}
		
		public static float sqr(float x)
		{
			return x*x;
		}
		
		/// <summary>
		/// t is clamped to [0,1]; t=0.5 gives 0.25A+0.5B+0.25C. Only x and y are blended, and z is
		/// always 0.
		/// </summary>
		public static Vector3 AS_BezierCurve(Vector3 A, Vector3 B, Vector3 C, float t) 
		{ 
			if (t < 0.0) t = 0.0f; 
			else if (t > 1.0) t = 1.0f; 
			
			Vector3 result = new Vector3(sqr(1-t)*A.x + 2*t*(1-t)*B.x + sqr(t)*C.x, sqr(1-t)*A.y + 2*t*(1-t)*B.y + sqr(t)*C.y, 0); 
			return result;
		}
		
		// вероятность задается в виде отношения iProbability/iMax
		// пример: шанс 1 из 100 будет задан в виде iProbability=1 и iMax=100
		// если нужно определить шанс 50 из 100, то iProbability=50 и iMax=100 
		public static bool GetRandomProbability(int iProbability,int iMax)
		{
			// The int overload excludes iMax, so val runs 0..iMax-1 and iProbability of the iMax
			// outcomes pass; with 1 and 100, only val 0 succeeds.
			int val=UnityEngine.Random.Range(0,iMax);
			
			if(val<iProbability)
				return true;
			
			return false;
		}
		
		public static string TryParseString(XmlAttribute attr,string defVal)
		{
			// Any exception, a null attribute included, yields defVal. The readers below share
			// this catch-all, so a malformed value counts as a missing one.
			try
			{
				return attr.Value;
			} catch { return defVal; }
		}
		
		public static int TryParseInt(XmlAttribute attr,int defVal)
		{
			try
			{
				return int.Parse(attr.Value);
			} catch { return defVal; }
		}

		public static float TryParseFloat(XmlAttribute attr,float defVal)
		{
			try
			{
				return float.Parse(attr.Value);
			} catch { return defVal; }
		}
		
		/// <summary>
		/// If either X or Y is missing or not a float, the whole vector falls back to defVal.
		/// </summary>
		public static Vector2 TryParseVector2(XmlNode iNode,Vector2 defVal)
		{
			try
			{
				return new Vector2(float.Parse(iNode.Attributes["X"].Value),float.Parse(iNode.Attributes["Y"].Value));
			} catch { return defVal; }
		}
		
		public static bool TryParseBool(XmlAttribute attr,bool defVal)
		{
			try
			{
				return bool.Parse(attr.Value);
			} catch { return defVal; }
		}

        // возвращает отформатированную цену со знаком 
        public static string FormatPrice(string text, string currency)
        {
            string result ="";
            // Keeps only the digits and the separators '.' and ',' in their order, so "$1 299.50"
            // with currency "€" becomes "1299.50 €".
            for (int i = 0, n = text.Length; i < n; i++)
            {
                if (text[i].ToString().CompareTo("0") == 0)
                {
                    result += text[i];
                    continue;
                }

                if (text[i].ToString().CompareTo("1") == 0)
                {
                    result += text[i];
                    continue;
                }

                if (text[i].ToString().CompareTo("2") == 0)
                {
                    result += text[i];
                    continue;
                }

                if (text[i].ToString().CompareTo("3") == 0)
                {
                    result += text[i];
                    continue;
                }

                if (text[i].ToString().CompareTo("4") == 0)
                {
                    result += text[i];
                    continue;
                }

                if (text[i].ToString().CompareTo("5") == 0)
                {
                    result += text[i];
                    continue;
                }

                if (text[i].ToString().CompareTo("6") == 0)
                {
                    result += text[i];
                    continue;
                }

                if (text[i].ToString().CompareTo("7") == 0)
                {
                    result += text[i];
                    continue;
                }

                if (text[i].ToString().CompareTo("8") == 0)
                {
                    result += text[i];
                    continue;
                }

                if (text[i].ToString().CompareTo("9") == 0)
                {
                    result += text[i];
                    continue;
                }


                if (text[i].ToString().CompareTo(".") == 0)
                {
                    result += text[i];
                    continue;
                }

                if (text[i].ToString().CompareTo(",") == 0)
                {
                    result += text[i];
                    continue;
                }
            }

            // Text with no digit or separator yields an empty string, with no currency added.
            if (result != string.Empty)
            {
                result = result + " " + currency;
            }
            else
            {
                result = string.Empty;
            }

            return result;
        }
	
}
