<?xml version="1.0" encoding="utf-8"?>
<!-- Transform applied to incoming task files and outgoing task reports when it sits in
     <task folder>/Config/transformSchema.xslt. This one copies every document unchanged; adapt it
     to map another system's documents to the task schema and back. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:template match="@*|node()">
    <xsl:copy>
      <xsl:apply-templates select="@*|node()" />
    </xsl:copy>
  </xsl:template>
</xsl:stylesheet>
