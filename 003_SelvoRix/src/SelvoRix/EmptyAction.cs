
/*
 * A no-op action built on default settings that always reports itself valid and claims neither
 * mouse press nor release.
 */
namespace SelvoRix
{
    public class EmptyAction : ActionActivator
    {
        /// <summary>
        /// A fresh ActionControlSettings is created here, so callers need only the controller.
        /// </summary>
        public EmptyAction (DispatchController controller) : base (new ActionControlSettings(), controller) { }

        public override bool IsValidNoExceptions()
        {
            return true;
        }
        public override void Validate()
        {
        }

        public override bool ImplementsMouseDown { get { return false; } }
        public override bool ImplementsMouseUp { get { return false; } }

        public override void MouseDown(PTTSource pttSource)
        {

        }

        public override void MouseUp()
        {

        }

        public override void Cancel()
        {

        }
    }
}
