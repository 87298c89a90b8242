/*
 * Holds serialized start and end message lists with their wait times and a fade time, and gives
 * indexed access to them, their counts and the total start sequence time.
 */
using UnityEngine;

namespace NMenu
{
public class TransitionText : MonoBehaviour
{
    [SerializeField]
    protected string[] startMessages;
    [SerializeField]
    protected string[] endMessages;
    public float[] startWaitTimes;
    public float[] endWaitTimes;
    [SerializeField]
    protected float fadeTime = 5;

	public float getStartTime(){
		float time = 0;

		foreach (float t in startWaitTimes)
			time += 2*t;

		// With waits {1,2}, fadeTime 5 and two start messages, the total is 2+4+20 = 26.
		time += 2 * fadeTime * startMessages.Length;

		return time;
	}
	public string getStartMsg(int i){
		return startMessages [i];
	}
	public string getEndMsg(int i){
		return endMessages [i];
	}
	public int getStartSize(){
		return startMessages.Length;
	}
	public int getEndSize(){
		return endMessages.Length;
	}
}

}
