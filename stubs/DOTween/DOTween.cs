// Stand-in for the DOTween tweening library (namespace DG.Tweening): one file names the namespace
// but calls nothing in it.
namespace DG.Tweening
{
}
