/*
 * Wraps one audio-engine game object so it can be lent to one entity at a time. SetObject records
 * the borrower and marks the object taken. UpdateObjectPosition sends the borrower's x and y to
 * the engine. FreeObject clears the borrower's back-reference and marks the object free again.
 * With audio disabled, no engine object is registered and position updates do nothing.
 */
using WwiseSharp;

namespace CynoNix
{
    public class WwiseSoundObject
    {
        public object currentUser = null;
        public WwiseSharpGameObject wwiseObject;
        public bool free = true;
        public uint ID = 0;
        public WwiseSharpTransform objectPosition;

        public WwiseSoundObject(uint id)
        {
            ID = id;
            if (!Sound.wwiseDisabled)
            {
                // The engine ID is ID plus two, so id 0 registers as object 2 named "soundObj_2".
                wwiseObject = Sound.Wwise.RegisterGameObject(id + 2, "soundObj_" + (id + 2));
                // Starts at the origin. This transform is reused by every later position update.
                objectPosition = new WwiseSharpTransform(0, 0, 0);
                wwiseObject.SetSinglePosition(objectPosition);
            }
        }

        public void FreeObject()
        {
            // The borrower is tested against each entity type in order, and only the first match
            // has its soundObject nulled. Any other borrower, or null, is left untouched, yet the
            // object is still marked free below.
            if (currentUser is Enemy)
            {
                (currentUser as Enemy).soundObject = null;
            }
            else if (currentUser is InteractiveObject)
            {
                (currentUser as InteractiveObject).soundObject = null;
            }
            else if (currentUser is MapHazard)
            {
                (currentUser as MapHazard).soundObject = null;
            }
            else if (currentUser is SoundEmitter)
            {
                (currentUser as SoundEmitter).soundObject = null;
            }
            else if (currentUser is Projectile)
            {
                (currentUser as Projectile).soundObject = null;
            }
            else if (currentUser is Platform)
            {
                (currentUser as Platform).soundObject = null;
            }
            else if (currentUser is MovingPlatform)
            {
                (currentUser as MovingPlatform).soundObject = null;
            }
            else if (currentUser is TreasureChest)
            {
                (currentUser as TreasureChest).soundObject = null;
            }
            else if (currentUser is Switch)
            {
                (currentUser as Switch).soundObject = null;
            }
            else if (currentUser is Boss)
            {
                (currentUser as Boss).soundObject = null;
            }
            else if (currentUser is Cannonball)
            {
                (currentUser as Cannonball).soundObject = null;
            }
            else if (currentUser is NPC)
            {
                (currentUser as NPC).soundObject = null;
            }
            currentUser = null;
            free = true;
        }

        public WwiseSoundObject SetObject(object ob)
        {
            currentUser = ob;
            free = false;
            // Returning this lets a caller take and store the object in one expression.
            return this;
        }

        public void UpdateObjectPosition(int x, int y, int z = 0)
        {
            // The guard is needed because objectPosition and wwiseObject stay null when audio is
            // disabled.
            if (!Sound.wwiseDisabled)
            {
                objectPosition.SetPosition(x, y);
                wwiseObject.SetSinglePosition(objectPosition);
            }
        }
    }
}
