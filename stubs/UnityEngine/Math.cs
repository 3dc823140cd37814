// Stand-in for the Unity engine's value types (Vector2, Vector3, Quaternion, Color, Mathf).
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float pX, float pY) { x = pX; y = pY; }

		public static Vector2 zero { get { return new Vector2 (0, 0); } }

		public static Vector2 operator + (Vector2 pA, Vector2 pB) { return new Vector2 (pA.x + pB.x, pA.y + pB.y); }

		public static Vector2 operator - (Vector2 pA, Vector2 pB) { return new Vector2 (pA.x - pB.x, pA.y - pB.y); }

		public static implicit operator Vector3 (Vector2 pV) { return new Vector3 (pV.x, pV.y, 0); }

		/// <summary>
		/// Parts are printed with the default float text, e.g. (1, 0.25), whereas Unity rounds each
		/// part to a fixed number of decimals.
		/// </summary>
		public override string ToString () { return "(" + x + ", " + y + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float pX, float pY, float pZ) { x = pX; y = pY; z = pZ; }

		public Vector3 (float pX, float pY) : this (pX, pY, 0) { }

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }

		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }

		public static Vector3 operator + (Vector3 pA, Vector3 pB) { return new Vector3 (pA.x + pB.x, pA.y + pB.y, pA.z + pB.z); }

		public static Vector3 operator - (Vector3 pA, Vector3 pB) { return new Vector3 (pA.x - pB.x, pA.y - pB.y, pA.z - pB.z); }

		public static Vector3 operator - (Vector3 pA) { return new Vector3 (-pA.x, -pA.y, -pA.z); }

		public static Vector3 operator * (Vector3 pA, float pD) { return new Vector3 (pA.x * pD, pA.y * pD, pA.z * pD); }

		public static Vector3 operator * (float pD, Vector3 pA) { return pA * pD; }

		public static Vector3 operator / (Vector3 pA, float pD) { return new Vector3 (pA.x / pD, pA.y / pD, pA.z / pD); }

		public static bool operator == (Vector3 pA, Vector3 pB) { return (pA - pB).sqrMagnitude < 1e-10f; }

		public static bool operator != (Vector3 pA, Vector3 pB) { return !(pA == pB); }

		public override bool Equals (object pOther) { return pOther is Vector3 tOther && this == tOther; }

		public override int GetHashCode () { return x.GetHashCode () ^ y.GetHashCode () << 2 ^ z.GetHashCode () >> 2; }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }

		public static float Distance (Vector3 pA, Vector3 pB) { return (float)Math.Sqrt ((pA - pB).sqrMagnitude); }

		public static Vector3 Lerp (Vector3 pA, Vector3 pB, float pT)
		{
			pT = Mathf.Clamp01 (pT);
			return new Vector3 (pA.x + (pB.x - pA.x) * pT, pA.y + (pB.y - pA.y) * pT, pA.z + (pB.z - pA.z) * pT);
		}

		public static Vector3 Scale (Vector3 pA, Vector3 pB) { return new Vector3 (pA.x * pB.x, pA.y * pB.y, pA.z * pB.z); }

		public void Scale (Vector3 pScale) { this = Scale (this, pScale); }

		/// <summary>
		/// As with Vector2, the parts get no fixed number of decimals here, unlike Unity.
		/// </summary>
		public override string ToString () { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Vector4
	{
		public float x, y, z, w;

		public Vector4 (float pX, float pY, float pZ, float pW) { x = pX; y = pY; z = pZ; w = pW; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float pX, float pY, float pZ, float pW) { x = pX; y = pY; z = pZ; w = pW; }

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		public static Quaternion operator * (Quaternion pA, Quaternion pB)
		{
			return new Quaternion (
				pA.w * pB.x + pA.x * pB.w + pA.y * pB.z - pA.z * pB.y,
				pA.w * pB.y + pA.y * pB.w + pA.z * pB.x - pA.x * pB.z,
				pA.w * pB.z + pA.z * pB.w + pA.x * pB.y - pA.y * pB.x,
				pA.w * pB.w - pA.x * pB.x - pA.y * pB.y - pA.z * pB.z);
		}

		public static Vector3 operator * (Quaternion pQ, Vector3 pV)
		{
			Quaternion tR = pQ * new Quaternion (pV.x, pV.y, pV.z, 0) * Inverse (pQ);
			return new Vector3 (tR.x, tR.y, tR.z);
		}

		public static Quaternion Inverse (Quaternion pQ) { return new Quaternion (-pQ.x, -pQ.y, -pQ.z, pQ.w); }

		// Unity's order: rotated about z, then x, then y.
		public static Quaternion Euler (float pX, float pY, float pZ)
		{
			return AngleAxis (pY, 0, 1, 0) * AngleAxis (pX, 1, 0, 0) * AngleAxis (pZ, 0, 0, 1);
		}

		public static Quaternion Euler (Vector3 pAngles) { return Euler (pAngles.x, pAngles.y, pAngles.z); }

		// Looks along the direction with y up (no roll).
		public static Quaternion LookRotation (Vector3 pForward)
		{
			double tYaw = Math.Atan2 (pForward.x, pForward.z);
			double tPitch = -Math.Atan2 (pForward.y, Math.Sqrt (pForward.x * pForward.x + pForward.z * pForward.z));
			return Euler (Degrees (tPitch), Degrees (tYaw), 0);
		}

		static Quaternion AngleAxis (float pDegrees, float pX, float pY, float pZ)
		{
			double tHalf = pDegrees * Math.PI / 360.0;
			float tSin = (float)Math.Sin (tHalf);
			return new Quaternion (pX * tSin, pY * tSin, pZ * tSin, (float)Math.Cos (tHalf));
		}

		public Vector3 eulerAngles {
			get {
				double tSinX = 2.0 * (w * x - y * z);
				double tX = Math.Abs (tSinX) >= 1 ? Math.Sign (tSinX) * Math.PI / 2 : Math.Asin (tSinX);
				double tY = Math.Atan2 (2.0 * (w * y + x * z), 1 - 2.0 * (x * x + y * y));
				double tZ = Math.Atan2 (2.0 * (w * z + x * y), 1 - 2.0 * (x * x + z * z));
				return new Vector3 (Degrees (tX), Degrees (tY), Degrees (tZ));
			}
		}

		static float Degrees (double pRadians)
		{
			double tDegrees = pRadians * 180.0 / Math.PI;
			return (float)(tDegrees < 0 ? tDegrees + 360.0 : tDegrees);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float pR, float pG, float pB, float pA) { r = pR; g = pG; b = pB; a = pA; }

		public Color (float pR, float pG, float pB) : this (pR, pG, pB, 1f) { }

		public static Color white { get { return new Color (1, 1, 1, 1); } }

		public static Color black { get { return new Color (0, 0, 0, 1); } }

		public static Color clear { get { return new Color (0, 0, 0, 0); } }

		public static Color gray { get { return new Color (0.5f, 0.5f, 0.5f, 1); } }

		public static Color blue { get { return new Color (0, 0, 1, 1); } }

		/// <summary>
		/// Each channel is compared exactly, whereas Unity counts two colours as equal within a
		/// small tolerance, so a colour built by arithmetic may be equal in Unity but not here.
		/// </summary>
		public static bool operator == (Color pA, Color pB) { return pA.r == pB.r && pA.g == pB.g && pA.b == pB.b && pA.a == pB.a; }

		public static bool operator != (Color pA, Color pB) { return !(pA == pB); }

		public override bool Equals (object pOther) { return pOther is Color tOther && this == tOther; }

		public override int GetHashCode () { return r.GetHashCode () ^ g.GetHashCode () << 2 ^ b.GetHashCode () >> 2 ^ a.GetHashCode () >> 1; }

		/// <summary>
		/// Unity prints each channel with three decimals, e.g. RGBA(1.000, 0.000, 0.000, 1.000);
		/// here the default float text is used, e.g. RGBA(1, 0, 0, 1).
		/// </summary>
		public override string ToString () { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float pX, float pY, float pWidth, float pHeight) { x = pX; y = pY; width = pWidth; height = pHeight; }

		public bool Contains (Vector2 pPoint) { return pPoint.x >= x && pPoint.x < x + width && pPoint.y >= y && pPoint.y < y + height; }
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds (Vector3 pCenter, Vector3 pSize) { center = pCenter; size = pSize; }
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;

		public static int Clamp (int pValue, int pMin, int pMax) { return pValue < pMin ? pMin : pValue > pMax ? pMax : pValue; }

		public static float Clamp (float pValue, float pMin, float pMax) { return pValue < pMin ? pMin : pValue > pMax ? pMax : pValue; }

		public static float Abs (float pValue) { return pValue < 0f ? -pValue : pValue; }

		public static float Min (float pA, float pB) { return pA < pB ? pA : pB; }

		/// <summary>
		/// An empty argument list throws here on the first element, where Unity's Mathf.Max returns
		/// 0.
		/// </summary>
		public static float Max (params float[] pValues)
		{
			float tMax = pValues [0];
			foreach (float tValue in pValues)
				if (tValue > tMax)
					tMax = tValue;
			return tMax;
		}

		public static float Clamp01 (float pValue) { return pValue < 0f ? 0f : pValue > 1f ? 1f : pValue; }

		public static float Lerp (float pA, float pB, float pT) { return pA + (pB - pA) * Clamp01 (pT); }
	}
}
