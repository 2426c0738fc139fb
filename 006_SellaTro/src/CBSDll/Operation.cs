/*
 * Base for operations; both virtual hooks stay empty until a subclass overrides them.
 */
namespace SellaTro.CBSDll
{
    public class Operation
    {
        public virtual void CreatContent(params object[] parames)
        {
        }

        public virtual void DisPoseConet()
        {

        }
    }
}
