/// <summary>
/// Named list directions, comparable with InfinityScrollView.type.
/// </summary>
public static class InfinityScrollTypeDefine
{
    public const InfinityScrollView.Type VerticalDirection = InfinityScrollView.Type.Verticle;
}
