/*
 * Names four options, White, Black, Distance and Source, for filling RGB channels.
 */
namespace DrateVik.SDFToolkit {

	public enum RGBFillMode {
		White,
		Black,
		Distance,
		Source
	}
}
