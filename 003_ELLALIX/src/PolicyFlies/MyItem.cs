namespace ELLALIX.PolicyFlies
{
    /// <summary>
    /// 下拉框选项：ID 为编码，Name 为显示的名称
    /// </summary>
    public class MyItem
    {
        /// <summary>
        /// ID and Name are set only here, so an item never changes after creation.
        /// </summary>
        public MyItem(string id, string name)
        {
            ID = id;
            Name = name;
        }

        public string ID { get; private set; }

        public string Name { get; private set; }
    }
}
