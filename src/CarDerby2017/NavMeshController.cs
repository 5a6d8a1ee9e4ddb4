using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

namespace CarDerby2017
{
    /// <summary>
    /// Walks this person towards a car with the NavMeshAgent, while ThirdPersonCharacter does the
    /// actual moving and turning.
    /// </summary>
    [RequireComponent(typeof(UnityEngine.NavMeshAgent))]
    [RequireComponent(typeof(ThirdPersonCharacter))]
    public class NavMeshController : MonoBehaviour
    {
        /// <summary>
        /// This is the target towards which AI will walk
        /// </summary>
        public Transform target;
        /// <summary>
        /// This is the forward point of the car used to determine which is closest to walk to
        /// </summary>
        Transform frontTarget;
        /// <summary>
        /// This is the backward point of the car used to determine which is closest to walk to
        /// </summary>
        Transform backTarget;

        /// <summary>
        /// This will contain our co-routine instance. We need it to stop the agent's movement towards the target.
        /// </summary>
        private System.Collections.IEnumerator coroutine;

        /// <summary>
        /// Nav mesh agent of this person
        /// </summary>
        public UnityEngine.NavMeshAgent agent { get; private set; }

        /// <summary>
        /// Third person character of this person
        /// </summary>
        public ThirdPersonCharacter character { get; private set; }

        /// <summary>
        /// AssignTarget also calls this, so it must stay safe to run again. Each run makes a fresh
        /// iterator, because a stopped iterator would resume mid-loop instead of starting over.
        /// </summary>
        void Start()
        {
            agent = GetComponent<UnityEngine.NavMeshAgent>();
            character = GetComponent<ThirdPersonCharacter>();
            character.Start();
            // Rotation is left to ThirdPersonCharacter, which turns the body towards the move
            // vector passed to it.
            agent.updateRotation = false;
            agent.updatePosition = true;
            coroutine = MoveTowardsTarget();
        }

        /// <summary>
        /// Function to override current assigned target and its front and back targets
        /// </summary>
        /// <param name="targetTransform"></param>
        /// <param name="frontTargetTransform"></param>
        /// <param name="backTargetTransform"></param>
        public void AssignTarget(Transform targetTransform, Transform frontTargetTransform, Transform backTargetTransform)
        {
            // Stops any running loop before Start makes a new iterator, so two walk loops never
            // run at once.
            StopAIMovement();
            Start();
            target = targetTransform;
            frontTarget = frontTargetTransform;
            backTarget = backTargetTransform;
            agent.enabled = true;
            StartCoroutine(coroutine);
        }

        /// <summary>
        /// Function to stop current assigned target and stop agent's movement
        /// </summary>
        public void StopAIMovement()
        {
            // On the first AssignTarget this runs before Start, when agent may still be unset. Any
            // exception here is swallowed.
            try
            {
                StopCoroutine(coroutine);
                agent.enabled = false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Function to actually move the agent towards target
        /// </summary>
        /// <returns></returns>
        private System.Collections.IEnumerator MoveTowardsTarget()
        {
            agent.enabled = true;
            AgentSetDestination(target.position);
            PersonController agentPersonController = GetComponent<PersonController>();
            yield return null;
            while (true)
            {
                // StopAllCoroutines also ends this loop, but the rest of this pass still runs up
                // to the next yield.
                if (agentPersonController.personMode != PersonMode.WalkTowardsCar)
                {
                    Debug.Log(agentPersonController.personMode.ToString());
                    StopAIMovement();
                    StopAllCoroutines();
                }

                character.Move(agent.desiredVelocity, false, false);
                yield return null;
                if (target)
                {

                    // On the door side the person heads straight for the door. Otherwise they head
                    // for the nearer end of the car to go round it.
                    if (IsOnTheDoorSide())
                    {
                        AgentSetDestination(target.position);
                    }
                    else if ((transform.position - frontTarget.position).sqrMagnitude < (transform.position - backTarget.position).sqrMagnitude)
                    {
                        AgentSetDestination(frontTarget.position);
                    }
                    else
                    {
                        AgentSetDestination(backTarget.position);
                    }
                }
                else
                {
                    // A destroyed target returns the person to FreeWalk. The mode check at the top
                    // of the next pass then ends the loop.
                    GetComponent<PersonController>().StopWalkingTowardsCar();
                }
            }
        }

        /// <summary>
        /// Just a safe way to call in Set NavMeshAgent's Destination
        /// If setting the destination fails, the error is logged and the movement is stopped
        /// </summary>
        /// <param name="posToGiveToAgent"></param>
        void AgentSetDestination(Vector3 posToGiveToAgent)
        {
            try
            {
                if (!agent.SetDestination(posToGiveToAgent))
                    throw new System.InvalidOperationException("SetDestination failed");
            }
            catch (System.Exception reason)
            {
                // A failed SetDestination is reported to analytics. The person drops back to
                // FreeWalk only if they were walking to a car, and the agent is stopped.
                SingeltonBase<GAManager>.Instance.LogErrorEvent(reason.ToString());
                if (GetComponent<PersonController>().personMode == PersonMode.WalkTowardsCar)
                {
                    GetComponent<PersonController>().personMode = PersonMode.FreeWalk;
                }
                StopAIMovement();
                return;
            }
        }

        /// <summary>
        /// This functions checks if the person is on the doors side the car or not
        /// </summary>
        /// <returns></returns>
        bool IsOnTheDoorSide()
        {
            // Projects the person's offset from the door onto frontTarget's right axis. Anything
            // below 0.1, including the whole negative side, counts as the door side.
            if (Vector3.Dot(frontTarget.right, (transform.position - target.position)) < 0.1f)
                return true;
            return false;
        }
    }
}
