/*
 * Holds a pointer type and landing pad position, both set by the constructor.
 */
namespace TelnoNia
{
	public class PointerInfo
	{
		public PointerType PointerType_;
		public LandingPadPosition LandingPadPosition_;
		public PointerInfo(PointerType pointerType, LandingPadPosition landingPadPosition)
		{
			PointerType_ = pointerType;
			LandingPadPosition_ = landingPadPosition;
		}
	}
}
