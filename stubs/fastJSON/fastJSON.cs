// Stand-in for fastJSON: the namespace alone, since nothing in it is called.
namespace fastJSON
{
}
