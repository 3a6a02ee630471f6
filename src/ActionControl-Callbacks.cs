namespace Rags
{
}
