namespace WebAlvetor.FlashEngine;

abstract partial class SwfData : SwfFreeData
{
}
