namespace Brimera.Objects
{
}
