// Stand-in for the virtual-controls kit's VCButtonNgui: the NGUI flavour of VCButtonBase, nothing more.
public class VCButtonNgui : VCButtonBase
{
}
