/*
 * Carries one pointer event: an action code, the pointer ids, and flat arrays of positions and
 * deltas indexed by pointer.
 */
namespace bririlin.unity.surface
{
	public class MotionEvent{
		public const int ACTION_DOWN = 0;
		public const int ACTION_UP = 1;
		public const int ACTION_MOVE = 2;
		public const int ACTION_CANCEL = 3;
		public const int ACTION_OUTSIDE = 4;
		public const int ACTION_POINTER_DOWN = 5;
		public const int ACTION_POINTER_UP = 6;
		public const int ACTION_POINTER_1_DOWN = 5;
		/// <summary>
		/// 261 and 517 are ACTION_POINTER_DOWN plus 256 times 1 and 2; the UP values follow the
		/// same rule starting from 6.
		/// </summary>
		public const int ACTION_POINTER_2_DOWN = 261;
		public const int ACTION_POINTER_3_DOWN = 517;
		public const int ACTION_POINTER_1_UP = 6;
		public const int ACTION_POINTER_2_UP = 262;
		public const int ACTION_POINTER_3_UP = 518;
		
		protected int      action;
		protected int[]    pointerIds;
		/// <summary>
		/// The x and y of pointer i sit at 2i and 2i+1. pointerDelta holds the x, y and time deltas
		/// of pointer i at 3i to 3i+2, so pointer 1's time delta is at index 5.
		/// </summary>
		protected float[]  pointerPos;
		protected float[]  pointerDelta;
        protected bool     isMousePointer;

        public MotionEvent(
			int action, 
			int[] pointerIds,
			float[] pointerPos,
			float[] pointerDelta,
			bool isMousePointer = false
		){
			this.action = action;
			this.pointerIds = pointerIds;
			this.pointerPos = pointerPos;
			this.pointerDelta = pointerDelta;
			this.isMousePointer = isMousePointer;
		}
		
		public int GetAction(){ return action; }
		public float GetX(){ return pointerPos[0]; }
		public float GetY(){ return pointerPos[1]; }
		/// <summary>
		/// Without delta data every delta getter returns 0, while the position getters need
		/// pointerPos to be set.
		/// </summary>
		public float GetDeltaX(){ return (pointerDelta != null) ? pointerDelta[0] : 0; }
		public float GetDeltaY(){ return (pointerDelta != null) ? pointerDelta[1] : 0; }
		public float GetDeltaTime(){ return (pointerDelta != null) ? pointerDelta[2] : 0; }
		public float GetX(int index){ return pointerPos[index * 2]; }
		public float GetY(int index){ return pointerPos[index * 2 + 1]; }
		public float GetDeltaX(int index){ return (pointerDelta != null) ? pointerDelta[index * 3] : 0; }
		public float GetDeltaY(int index){ return (pointerDelta != null) ? pointerDelta[index * 3 + 1] : 0; }
		public float GetDeltaTime(int index){ return (pointerDelta != null) ? pointerDelta[index * 3 + 2] : 0; }
		public bool  IsMousePointer(){ return isMousePointer; }
		/// <summary>
		/// The count comes from pointerIds only, so pointerPos must hold at least twice as many
		/// values for every index to be readable.
		/// </summary>
		public int GetPointerCount(){ return pointerIds.Length; }
		public int GetPointerId(int index){ return pointerIds[index]; }
	}
}
