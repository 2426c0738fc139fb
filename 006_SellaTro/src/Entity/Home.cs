/*
 * Defines data holders for the home screen: a timed two-value sample and a card layout
 * configuration. The layout types carry DataContract attributes, so only DataMember properties
 * enter the serialized form. That form is two lists of items, each holding a card name, an order
 * and a visibility flag.
 */
using SellaTro.CBSDll;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SellaTro.Entity
{
    /// <summary>
    /// Plain sample of a time and two doubles; it has no DataContract, so it stays outside the
    /// serialized layout.
    /// </summary>
    class HisNetSpeed
    {
        private DateTime time;

        public DateTime Time
        {
            get { return time; }
            set { time = value; }
        }
        private double xvalue;

        public double XValue
        {
            get { return xvalue; }
            set { xvalue = value; }
        }
        private double yvalue;

        public double YValue
        {
            get { return yvalue; }
            set { yvalue = value; }
        }
    }

    /// <summary>
    /// 自定义首页参数配置
    /// </summary>
    [DataContract]
    class HomeSetConfig
    {
        /// <summary>
        /// Left null unless assigned; a deserialized payload missing this member also yields null,
        /// so callers must check before iterating.
        /// </summary>
        private List<HomeSetConfigItem> uNDRAG;
        /// <summary>
        /// 让首页卡片设置是否在首页上方显示的
        /// </summary>
        [DataMember]
        public List<HomeSetConfigItem> UNDRAG
        {
            get { return uNDRAG; }
            set { uNDRAG = value; }
        }

        private List<HomeSetConfigItem> dRAG;
        /// <summary>
        /// 让首页卡片设置是否在拖动区显示的
        /// </summary>
        [DataMember]
        public List<HomeSetConfigItem> DRAG
        {
            get { return dRAG; }
            set { dRAG = value; }
        }
    }

    /// <summary>
    /// 自定义首页配置项
    /// </summary>
    [DataContract]
    class HomeSetConfigItem
    {
        private string _card;
        /// <summary>
        /// 卡片名称
        /// </summary>
        [DataMember]
        public string card
        {
            get { return _card; }
            set { _card = value; }
        }

        /// <summary>
        /// Order is text, so sorting these values as strings puts "10" before "2"; parse to a
        /// number first for numeric order.
        /// </summary>
        private string _order;
        /// <summary>
        /// 顺序值
        /// </summary>
        [DataMember]
        public string order
        {
            get { return _order; }
            set { _order = value; }
        }

        private bool _show;
        /// <summary>
        /// 是否显示
        /// </summary>
        [DataMember]
        public bool show
        {
            get { return _show; }
            set { _show = value; }
        }
    }
}
