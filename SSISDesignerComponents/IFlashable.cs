/*
 * Marks an element whose flashed state can be read and set.
 */
namespace SSISDesignerComponents {
    public interface IFlashable{
        bool IsFlashed {get;set;}
    }
}
