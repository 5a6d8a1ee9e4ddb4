/*
 * Walks a third-person character through its checkpoints in order, noOfLoops times, then holds it
 * still. Each enable restarts the walk at the first checkpoint from wherever the character stands.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[RequireComponent(typeof(UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter))]
public class PersonCheckpointHandler : MonoBehaviour
{
    public Transform[] checkpoints;

    UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter m_Character;
    public int noOfLoops = 1;

    void OnEnable()
    {
        m_Character = GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>();
        StartCoroutine(PersonWalk());
    }

    IEnumerator PersonWalk()
    {
        yield return null;
        for (int i = 0; i < noOfLoops; i++)
        {
            for (int j = 0; j < checkpoints.Length; j++)
            {
                var currentCheckpoint = checkpoints[j].position;

                // A checkpoint counts as reached when the squared distance is 0.1 or less, which
                // is about 0.32 units.
                while (Vector3.SqrMagnitude(currentCheckpoint - transform.position) > 0.1f)
                {
                    // After the first check, the target's height tracks the character, so the
                    // distance is horizontal and LookAt stays level.
                    currentCheckpoint.y = transform.position.y;
                    transform.LookAt(currentCheckpoint);
                    // Half-strength forward input toward the target.
                    m_Character.Move(transform.forward * 0.5f, false, false);
                    yield return null;
                }
                m_Character.Move(Vector3.zero, false, false);
            }
        }
        // Keeps feeding zero input every frame so the character stays idle.
        while (true)
        {
            yield return null;
            m_Character.Move(Vector3.zero, false, false);
        }
    }
}
